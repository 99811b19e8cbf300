/*
 * A mini-game that only offers zoom: Start and Stop do nothing, IsActive is always null, and
 * CopCurveData is just stored. The zoom starts at 1.0, which is shown as 100, and is kept between
 * 0.5 and 3.0.
 */
using System;
using DevExpress.Mvvm;
using ObraNex.ElroLin;
using static ObraNex.ElroLin.ObraNexCOP;

namespace ObraNex.MAT.ViewModels
{
    internal class RecordingMiniGame : BindableBase, IMiniGame
    {
        private double _zoom = 1.0;

        public string ZoomText => string.Format(Strings.FeedbackView_Zoom_Text, _zoom * 100);

        public DelegateCommand<double> ChangeZoomCommand { get; }

        public ObraNexCOP.COPData CopCurveData { get; set; }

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

        public RecordingMiniGame()
        {
            // Adds the parameter to the zoom and clamps the result. For example, from 1.0 a step
            // of −0.25 gives 0.75. The command is disabled once the sum would reach 3.0 or drop to
            // 0, and the Zoom setter refreshes this state after each change.
            ChangeZoomCommand = new DelegateCommand<double>(x =>
            {
                Zoom = Math.Max(0.5, Math.Min(3.0, _zoom + x));
            }, x => _zoom + x > 0.0 && _zoom + x < 3.0);
        }

        public void Start()
        {
        }

        public void Stop()
        {
        }

        public bool? IsActive { get; }
    }
}
