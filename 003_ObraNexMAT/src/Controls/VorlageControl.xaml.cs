/*
 * Shows one exercise template as a tile whose border and background take their colours from the
 * template's category, and raises the bubbling routed events AddVorlage and ExpanderChanged for
 * whatever hosts it. Zooming, by the zoom button or a double-click, places a detail popup over the
 * screen of the main window. For video templates it also renames the stored media file to .mp4,
 * plays it in a loop and offers pause and continue. Leaving the popup closes the player and
 * renames the file back, so the file carries the .mp4 name only while the popup shows it. OnPause
 * and OnContinue set CanPause and CanContinue to opposite values.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Serilog;
using ObraNex.MAT.Models;
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Controls
{
    /// <summary>
    /// Interaktionslogik für VorlageControl.xaml
    /// </summary>
    public partial class VorlageControl : UserControl
    {
        private string _extraText = string.Empty;

        public VorlageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Changes reach ExpandedPropertyChanged, so a host gets ExpanderChanged whether the value
        /// comes from a binding or from code.
        /// </summary>
        public static readonly DependencyProperty ShowExpandedProperty = DependencyProperty.Register(
            nameof(ShowExpanded),
            typeof(bool),
            typeof(VorlageControl),
            new PropertyMetadata(ExpandedPropertyChanged));

        public bool ShowExpanded
        {
            // ReSharper disable once BadExpressionBracesLineBreaks
            get { return (bool)GetValue(ShowExpandedProperty); }
            set
            {
                SetValue(ShowExpandedProperty, value);
            }
        }

        public static readonly DependencyProperty VorlageModelDataProperty = DependencyProperty.Register(
            nameof(VorlageModelData),
            typeof(UEbungsVorlageModel),
            typeof(VorlageControl),
            new PropertyMetadata(VorlageModelDataPropertyChanged));

        public UEbungsVorlageModel VorlageModelData
        {
            // ReSharper disable once BadExpressionBracesLineBreaks
            get { return (UEbungsVorlageModel)GetValue(VorlageModelDataProperty); }
            set
            {
                SetValue(VorlageModelDataProperty, value);
            }
        }

        /// <summary>
        /// Maps the default load range to a needle angle in degrees: no data or no range gives 0, a
        /// BereichID of 1 or less gives -90, 2 gives -45, 3 gives 0, 4 gives 45, and anything from
        /// 5 up gives 90; for example, BereichID 2 returns -45.0.
        /// </summary>
        public double KompassWinkel
        {
            get
            {
                var bereich = VorlageModelData?.DefaultBelastungsBereich;
                if (bereich == null)
                {
                    return 0.0;
                }
                if (bereich.BereichID < 1)
                {
                    return -90.0;
                }
                if (bereich.BereichID == 1)
                {
                    return -90.0;
                }
                if (bereich.BereichID == 2)
                {
                    return -45.0;
                }
                if (bereich.BereichID == 3)
                {
                    return 0.0;
                }
                if (bereich.BereichID == 4)
                {
                    return 45.0;
                }
                return 90.0;
            }
        }

        /// <summary>
        /// Set to true by ZoomButton_Click and back to false when the mouse leaves the popup.
        /// </summary>
        public static readonly DependencyProperty ShowDetailPopupProperty = DependencyProperty.Register(
            nameof(ShowDetailPopup),
            typeof(bool),
            typeof(VorlageControl),
            new PropertyMetadata(false));

        public bool ShowDetailPopup
        {
            // ReSharper disable once BadExpressionBracesLineBreaks
            get { return (bool)GetValue(ShowDetailPopupProperty); }
            set
            {
                SetValue(ShowDetailPopupProperty, value);
            }
        }

        public static readonly DependencyProperty CanPauseProperty = DependencyProperty.Register(
            nameof(CanPause),
            typeof(bool),
            typeof(VorlageControl),
            new PropertyMetadata(false));

        public bool CanPause
        {
            // ReSharper disable once BadExpressionBracesLineBreaks
            get { return (bool)GetValue(CanPauseProperty); }
            set
            {
                SetValue(CanPauseProperty, value);
            }
        }

        public static readonly DependencyProperty CanContinueProperty = DependencyProperty.Register(
            nameof(CanContinue),
            typeof(bool),
            typeof(VorlageControl),
            new PropertyMetadata(false));

        public bool CanContinue
        {
            // ReSharper disable once BadExpressionBracesLineBreaks
            get { return (bool)GetValue(CanContinueProperty); }
            set
            {
                SetValue(CanContinueProperty, value);
            }
        }

        /// <summary>
        /// ZoomButton_Click sets this so the scaled popup content spans three quarters of the
        /// screen width; it stays 1.0 until the first zoom.
        /// </summary>
        public static readonly DependencyProperty PopupScaleProperty = DependencyProperty.Register(
            nameof(PopupScale),
            typeof(double),
            typeof(VorlageControl),
            new PropertyMetadata(1.0));

        public double PopupScale
        {
            // ReSharper disable once BadExpressionBracesLineBreaks
            get { return (double)GetValue(PopupScaleProperty); }
            set
            {
                SetValue(PopupScaleProperty, value);
            }
        }

        public string ExtraText
        {
            get { return _extraText; }
            set { _extraText = value; }
        }

        private static void ExpandedPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(sender is VorlageControl vc)) return;

            // Raises ExpanderChanged only when the flag really flips between true and false.
            if ((bool)e.OldValue != (bool)e.NewValue)
            {
                vc.OnExpanderChanged();
            }
        }

        private static void VorlageModelDataPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(sender is VorlageControl vc)) return;

            // With no template or no default load range the tile falls back to a gray border, and
            // the return skips the category colouring.
            if (vc.VorlageModelData == null || vc.VorlageModelData.DefaultBelastungsBereich == null)
            {
                vc.mainBorder.BorderBrush = new SolidColorBrush(Colors.Gray);
                return;
            }

            // Without a category both brushes keep whatever they held before, including colours
            // from a previous template.
            if (vc.VorlageModelData.Kategorie != null)
            {
                SolidColorBrush brush = ViewModelTools.IntToColorBrush(vc.VorlageModelData.Kategorie.Farbe);
                vc.mainBorder.BorderBrush = brush;
                Color color = brush.Color;
                vc.mainBorder.Background = new SolidColorBrush(ViewModelTools.AdjustSaturation(color, 0.3, 1.0));
            }
        }

        /// <summary>
        /// All three events bubble up from this control with the control itself as Source, so any
        /// ancestor can handle them.
        /// </summary>
        public static readonly RoutedEvent DataChangedEvent = EventManager.RegisterRoutedEvent(nameof(DataChanged), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VorlageControl));
        public event RoutedEventHandler DataChanged
        {
            // ReSharper disable once BadExpressionBracesLineBreaks
            add { AddHandler(DataChangedEvent, value); }
            remove { RemoveHandler(DataChangedEvent, value); }
        }

        private void OnDataChanged()
        {
            var args = new RoutedEventArgs { RoutedEvent = DataChangedEvent, Source = this };
            RaiseEvent(args);
        }

        public static readonly RoutedEvent AddVorlageEvent = EventManager.RegisterRoutedEvent(nameof(AddVorlage), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VorlageControl));
        public event RoutedEventHandler AddVorlage
        {
            // ReSharper disable once BadExpressionBracesLineBreaks
            add { AddHandler(AddVorlageEvent, value); }
            remove { RemoveHandler(AddVorlageEvent, value); }
        }

        private void OnAddVorlage()
        {
            var args = new RoutedEventArgs { RoutedEvent = AddVorlageEvent, Source = this };
            RaiseEvent(args);
        }

        public static readonly RoutedEvent ExpanderChangedEvent = EventManager.RegisterRoutedEvent(nameof(ExpanderChanged), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VorlageControl));
        public event RoutedEventHandler ExpanderChanged
        {
            // ReSharper disable once BadExpressionBracesLineBreaks
            add { AddHandler(ExpanderChangedEvent, value); }
            remove { RemoveHandler(ExpanderChangedEvent, value); }
        }

        private void OnExpanderChanged()
        {
            var args = new RoutedEventArgs { RoutedEvent = ExpanderChangedEvent, Source = this };
            RaiseEvent(args);
        }

        public static readonly DependencyProperty CanAddProperty = DependencyProperty.Register(
            nameof(CanAdd),
            typeof(bool),
            typeof(VorlageControl),
            new PropertyMetadata(true));

        public bool CanAdd
        {
            // ReSharper disable once BadExpressionBracesLineBreaks
            get { return (bool)GetValue(CanAddProperty); }
            set
            {
                SetValue(CanAddProperty, value);
            }
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            OnAddVorlage();
        }

        private void ExpandButton_Click(object sender, RoutedEventArgs e)
        {
            // Raises ExpanderChanged directly without touching ShowExpanded, so the handler
            // decides what to toggle.
            OnExpanderChanged();
        }

        /// <summary>
        /// Joins the video folder with the upper-cased VorlageID text and adds no extension; it
        /// needs VorlageModelData to be set.
        /// </summary>
        private string GetDataPath()
        {
            return Path.Combine(App.GlobalModel.GetVideoPath(), VorlageModelData.VorlageID.ToString().ToUpper());
        }

        private void ZoomButton_Click(object sender, RoutedEventArgs e)
        {
            bool isVideo = VorlageModelData.Vorlage.IsVideo;
            if (isVideo)
            {
                // The player needs the .mp4 name, so the extensionless file is renamed unless a
                // .mp4 already exists from an earlier open. A failed move is ignored, and the
                // source still points at the .mp4 path.
                string videoPath = Path.ChangeExtension(GetDataPath(), ".mp4");
                if (!File.Exists(videoPath))
                {
                    try
                    {
                        File.Move(GetDataPath(), videoPath);
                    }
                    catch
                    {
                    }
                }
                _mediaElement.Source = new Uri(videoPath);
            }

            // Falls back from the app's own main window to the application main window, then to
            // the first open window.
            Window window = App.GlobalModel.MainWindow ?? Application.Current.MainWindow;
            if (window == null)
            {
                window = Application.Current.Windows.OfType<Window>().FirstOrDefault();
            }

            if (window == null)
            {
                // With no window the popup still opens, using whatever scale and offsets it had
                // before.
                Log.Warning("No window available to place the detail popup");
            }
            else
            {
                // Screen bounds are in device pixels. The top-left corner and the size are turned
                // into WPF units, because the popup uses AbsolutePoint placement.
                var screen = System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(window).Handle);
                Matrix fromDevice = PresentationSource.FromVisual(window).CompositionTarget.TransformFromDevice;
                Point topLeft = fromDevice.Transform(new Point(screen.Bounds.Left, screen.Bounds.Top));
                Vector screenSize = fromDevice.Transform(new Vector(screen.Bounds.Width, screen.Bounds.Height));
                int screenHeight = (int)screenSize.Y;
                int screenWidth = (int)screenSize.X;
                // The integer division happens before the division by the content width. On a
                // screen of 1280x720 WPF units, 1280*3/4 = 960, so content 640 wide and 400 high
                // gives PopupScale 1.5 and popupHeight 600.
                PopupScale = screenWidth * 3 / 4 / _popupContent.Width;
                double popupHeight = _popupContent.Height * PopupScale;
                // A left edge at one eighth of the width leaves equal margins of one eighth on
                // each side of the three-quarter-wide popup; on that screen the offset is 1280/8 =
                // 160.
                _popup.HorizontalOffset = topLeft.X + screenWidth / 8;
                // Centres the popup vertically; on that screen the offset is 720/2 - 600/2 = 60
                // below the top of the screen.
                _popup.VerticalOffset = topLeft.Y + screenHeight / 2 - popupHeight / 2.0;
            }

            ShowDetailPopup = true;
            if (isVideo)
            {
                _mediaElement.Play();
                // Playback starts right away, so the pause control is enabled.
                CanPause = true;
            }
            // Marking the event handled stops the click, or the double-click passed in from the
            // mouse handler, from bubbling further.
            e.Handled = true;
        }

        private void OnDetailPopupMouseLeave(object sender, MouseEventArgs e)
        {
            bool isVideo = VorlageModelData.Vorlage.IsVideo;
            if (isVideo)
            {
                // Closing the player first releases the media before the .mp4 file is renamed back
                // below.
                _mediaElement.Close();
            }

            ShowDetailPopup = false;

            if (isVideo)
            {
                string videoPath = Path.ChangeExtension(GetDataPath(), ".mp4");
                try
                {
                    // Restores the extensionless name. If the move fails, the .mp4 stays, and the
                    // next zoom reuses it without renaming.
                    File.Move(videoPath, GetDataPath());
                }
                catch
                {
                }
            }
        }

        private void OnDetailPopupMediaEnded(object sender, RoutedEventArgs e)
        {
            // Rewinds and replays, so the video loops for as long as the popup is open.
            _mediaElement.Position = TimeSpan.Zero;
            _mediaElement.Play();
        }

        private void OnPause(object sender, RoutedEventArgs e)
        {
            // Pausing enables continue and disables pause; OnContinue does the reverse.
            _mediaElement.Pause();
            CanPause = false;
            CanContinue = true;
        }

        private void OnContinue(object sender, RoutedEventArgs e)
        {
            _mediaElement.Play();
            CanContinue = false;
            CanPause = true;
        }

        private void VorlageControl_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a click count of exactly 2 opens the popup. The mouse event args are passed on,
            // so ZoomButton_Click marks them handled as well.
            if (e.ClickCount == 2)
            {
                e.Handled = true;
                ZoomButton_Click(sender, e);
            }
        }
    }
}
