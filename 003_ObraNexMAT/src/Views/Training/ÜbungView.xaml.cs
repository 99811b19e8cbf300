/*
 * Lets the view model in the DataContext play looping video through this control: any
 * IMediaElementConsumer gets this control as its IMediaElementInterface and loses it again when
 * the DataContext changes. Play records a callback and starts the _mediaElement. While playing,
 * the end handler rewinds to zero to loop, and the click handler or a DataContext change stops
 * playback. The stored callback is invoked and then cleared by Stop or by the unload handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Views.Training
{
    /// <summary>
    /// Interaktionslogik für ÜbungView.xaml
    /// </summary>
    internal partial class ÜbungView : UserControl, IMediaElementInterface
    {
        public ÜbungView()
        {
            this.InitializeComponent();
            DataContextChanged += (sender, args) =>
            {
                if (args.OldValue is IMediaElementConsumer oldConsumer)
                    oldConsumer.MediaElementInterface = null;
                // Ends any video started for the previous DataContext before the new consumer is
                // attached.
                Stop();
                if (args.NewValue is IMediaElementConsumer newConsumer)
                    newConsumer.MediaElementInterface = this;
            };
        }

        private Action _onStopped;
        private bool _playing = false;

        public void Play(string path, Action onStopped)
        {
            _onStopped = onStopped;

            _mediaElement.Visibility = Visibility.Visible;
            _mediaElement.Source = new Uri(path);
            _mediaElement.Play();
            _playing = true;
        }

        public void Hide()
        {
            _mediaElement.Visibility = Visibility.Hidden;
        }

        private void OnMediaEnded(object sender, RoutedEventArgs e)
        {
            // This guard keeps a stopped clip from restarting.
            if (!_playing)
                return;
            _mediaElement.Position = TimeSpan.Zero;
            _mediaElement.Play();
        }

        private void OnMediaClicked(object sender, MouseButtonEventArgs e)
        {
            Stop();
        }

        private void OnMediaElementUnloaded(object sender, RoutedEventArgs e)
        {
            _playing = false;
            // Because Stop clears _onStopped, an unload that follows Stop does not call the
            // callback a second time.
            _onStopped?.Invoke();
            _onStopped = null;
        }

        private void Stop()
        {
            if (!_playing)
                return;
            _playing = false;
            _mediaElement.Close();
            _mediaElement.Visibility = Visibility.Hidden;
            _onStopped?.Invoke();
            _onStopped = null;
        }
    }
}
