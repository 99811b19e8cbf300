/*
 * Draws a fading trail of the pressure point. Each CopCurveData sample adds a point, stamped with
 * the stopwatch time since Start and scaled to a 350-unit area. From these points it builds three
 * point-list strings covering the last 2, 4 and 6 seconds. When AutoCenter is on, it scrolls the
 * supplied ScrollViewer on the UI thread so that the current point stays in the middle of the
 * view.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;
using ObraNex.ElroLin;
using static ObraNex.ElroLin.ObraNexCOP;

namespace ObraNex.MAT.ViewModels
{
    internal class MiniGameTrace : BindableBase, IMiniGame
    {
        /// <summary>
        /// Trail points as stopwatch time and integer coordinates, kept in arrival order.
        /// </summary>
        private readonly List<(TimeSpan TimeSpan, int X, int Y)> _points = new List<(TimeSpan, int, int)>();
        private readonly Stopwatch _timer = new Stopwatch();
        /// <summary>
        /// Returns the ScrollViewer to scroll, looked up again on each use.
        /// </summary>
        private readonly Func<ScrollViewer> _scrollViewer;
        private ObraNexCOP.COPData _copCurveData;
        private double _zoom = 0.5;
        private string _newPoints;
        private string _oldPoints;
        private string _olderPoints;
        private bool _autoCenter = true;

        public MiniGameTrace(Func<ScrollViewer> scrollViewer)
        {
            _scrollViewer = scrollViewer;

            ChangeZoomCommand = new DelegateCommand<double>(x =>
            {
                Zoom = Math.Max(0.5, Math.Min(3.0, _zoom + x));
            }, x => _zoom + x > 0.0 && _zoom + x < 3.0);
        }

        public string NewPoints
        {
            get => _newPoints;
            set => SetValue(ref _newPoints, value);
        }

        public string OldPoints
        {
            get => _oldPoints;
            set => SetValue(ref _oldPoints, value);
        }

        public string OlderPoints
        {
            get => _olderPoints;
            set => SetValue(ref _olderPoints, value);
        }

        public bool AutoCenter
        {
            get => _autoCenter;
            set => SetValue(ref _autoCenter, value);
        }

        public DelegateCommand<double> ChangeZoomCommand { get; }

        public ObraNexCOP.COPData CopCurveData
        {
            get => _copCurveData;
            set
            {
                SetValue(ref _copCurveData, value);

                // Every new sample extends the trail at the current stopwatch time.
                Update(_timer.Elapsed);
            }
        }

        public double Zoom
        {
            get => _zoom;
            set
            {
                if (SetValue(ref _zoom, value))
                {
                    RaisePropertyChanged(nameof(ZoomText));
                    ChangeZoomCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public string ZoomText => string.Format(Strings.FeedbackView_Zoom_Text, _zoom * 100);

        public void Start()
        {
            // Clears the old trail so that its timestamps cannot mix with those from the restarted
            // stopwatch.
            _points.Clear();
            _timer.Restart();
        }

        public void Stop()
        {
            _timer.Stop();
        }

        public bool? IsActive { get; }

        private void Update(TimeSpan now)
        {
            // Each relative force is mapped by 1.75 − force and clamped to 0–1. For example, a
            // force of 1.0 gives 0.75, which becomes 262 after scaling by 350 and truncation.
            double xPosition = Math.Max(0.0, Math.Min(1.0, 1.75 - _copCurveData.RelativForces[0]));
            double yPosition = Math.Max(0.0, Math.Min(1.0, 1.75 - _copCurveData.RelativForces[1]));

            double x = xPosition * 350.0;
            double y = yPosition * 350.0;

            _points.Add((now, (int)x, (int)y));

            // Each string is a space-separated list of "x,y" pairs. The 2-second set is contained
            // in the 4-second set, and that in turn is contained in the 6-second set.
            NewPoints = string.Join(" ", _points.Where(p => (now - p.TimeSpan) < TimeSpan.FromSeconds(2)).Select(p => $"{p.X},{p.Y}"));
            OldPoints = string.Join(" ", _points.Where(p => (now - p.TimeSpan) < TimeSpan.FromSeconds(4)).Select(p => $"{p.X},{p.Y}"));
            OlderPoints = string.Join(" ", _points.Where(p => (now - p.TimeSpan) < TimeSpan.FromSeconds(6)).Select(p => $"{p.X},{p.Y}"));

            // Pruning runs after the strings are built and only drops points older than 7 seconds.
            _points.RemoveAll(p => (now - p.TimeSpan) > TimeSpan.FromSeconds(7));

            if (_autoCenter)
            {
                // ScrollViewer members must be used on the UI thread, so the scroll is run
                // synchronously through the application dispatcher.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _scrollViewer().ScrollToHorizontalOffset(CalculateOffset(_scrollViewer().ExtentWidth, _scrollViewer().ViewportWidth, _scrollViewer().ScrollableWidth, xPosition));
                    _scrollViewer().ScrollToVerticalOffset(CalculateOffset(_scrollViewer().ExtentHeight, _scrollViewer().ViewportHeight, _scrollViewer().ScrollableHeight, yPosition));
                });
            }
        }

        /// <summary>
        /// Puts the relative position in the middle of the viewport. For example, rel 0.5, extent
        /// 700 and viewport 300 give 350 − 150 = 200.
        /// </summary>
        private static double CalculateOffset(double extent, double viewPort, double scrollWidth, double rel)
        {
            return rel * extent - 0.5 * viewPort;
        }
    }
}
