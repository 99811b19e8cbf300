/*
 * A mini-game with no timed behaviour: Start and Stop do nothing, IsActive is always null, and
 * CopCurveData is only held. Its only logic is a zoom factor kept between 0.5 and 3.0.
 */
using System;
using DevExpress.Mvvm;
using ObraNex.ElroLin;
using static ObraNex.ElroLin.ObraNexCOP;

namespace ObraNex.MAT.ViewModels
{
    internal class MiniGameBalance : BindableBase, IMiniGame
    {
        private double _zoom = 0.5;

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

        /// <summary>
        /// The factor is shown as a percentage, so the starting 0.5 is shown as 50.
        /// </summary>
        public string ZoomText => string.Format(Strings.FeedbackView_Zoom_Text, _zoom * 100);

        public MiniGameBalance()
        {
            // Steps the zoom by the command parameter and clamps the result to 0.5–3.0. For
            // example, from 0.5 a step of 0.25 gives 0.75. The command is disabled once the sum
            // would reach 3.0, and the Zoom setter re-queries this after each change.
            ChangeZoomCommand = new DelegateCommand<double>(x =>
            {
                Zoom = Math.Max(0.5, Math.Min(3.0, _zoom + x));
            }, x => _zoom + x > 0.0 && _zoom + x < 3.0);
        }

        public DelegateCommand<double> ChangeZoomCommand { get; }

        public void Start()
        {
        }

        public void Stop()
        {
        }

        public bool? IsActive { get; }
    }
}
