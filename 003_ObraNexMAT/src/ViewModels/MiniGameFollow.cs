/*
 * Runs a tracking mini-game in which the user keeps the measured pressure point on a target that
 * moves along a circle (mode 0), a horizontal line (mode 1) or a vertical line (any other mode).
 * Each new CopCurveData sample measures the time since the previous one on a stopwatch and passes
 * it to Update. Update tests whether the pressure point is within tolerance of the target and
 * advances the target only then, unless AlwaysActive is set. The mode, radius, speed and tolerance
 * are read from the settings provider as JSON on construction and written back on every change.
 */
using System;
using System.Diagnostics;
using DevExpress.Mvvm;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog;
using ObraNex.Data.DBInterface;
using ObraNex.ElroLin;
using static ObraNex.ElroLin.ObraNexCOP;

namespace ObraNex.MAT.ViewModels
{
    internal class MiniGameFollow : BindableBase, IMiniGame
    {
        private readonly Stopwatch _timer = new Stopwatch();
        private readonly ISettingsProvider _settings;
        private ObraNexCOP.COPData _copCurveData;
        /// <summary>
        /// Stopwatch time of the previous sample. It is null until the first sample after Start, so
        /// no time step is taken across sessions.
        /// </summary>
        private TimeSpan? _lastTime;

        private double _angle = 0.5;

        private bool _isActive;
        private int _selectedModeIndex;

        private double _top;
        private double _right;

        /// <summary>
        /// Progress of the target along its path, in the range 0 to less than 40. It is reset to 0
        /// when the mode changes.
        /// </summary>
        private double _position;

        private double _radius = 10.0;
        private double _speed = 1.0;
        private double _tolerance = 5.0;
        private bool _alwaysActive;

        public MiniGameFollow(ISettingsProvider settings)
        {
            _settings = settings;

            // With no settings provider or an empty value, the field defaults stay in place.
            var settingsValue = settings?.GetSettingsValue(Constants.MAT_FEEDBACK_FOLLOW_PARAMETER);
            if (!string.IsNullOrWhiteSpace(settingsValue))
            {
                try
                {
                    var values = JObject.Parse(settingsValue);

                    // A missing key or a bad value makes its cast throw. The catch then logs the
                    // error, and any fields already assigned before that point keep their loaded
                    // values.
                    _selectedModeIndex = (int)values["selectedModeIndex"];
                    _radius = (double)values["Radius"];
                    _speed = (double)values["Speed"];
                    _tolerance = (double)values["Tolerance"];
                }
                catch (Exception e)
                {
                    Log.Error(e, "MAT: Cache零‌服务会还e¦‪issue¤总业€˜save„tracking");
                }
            }

            SelectModeCommand = new DelegateCommand<int>(x => { SelectedModeIndex = x; });

            // The radius is clamped to 2–20, the speed to 0.25–8 and the tolerance to 5–25. Each
            // command is disabled once the sum would reach the upper bound.
            ChangeRadiusCommand = new DelegateCommand<double>(x =>
            {
                Radius = Math.Max(2.0, Math.Min(20.0, _radius + x));
            }, x => _radius + x > 1.0 && _radius + x < 20.0);

            ChangeSpeedCommand = new DelegateCommand<double>(x =>
            {
                Speed = Math.Max(0.25, Math.Min(8.0, _speed + x));
            }, x => _speed + x > 0.0 && _speed + x < 8.0);

            ChangeToleranceCommand = new DelegateCommand<double>(x =>
            {
                Tolerance = Math.Max(5.0, Math.Min(25.0, _tolerance + x));
            }, x => _tolerance + x > 1.0 && _tolerance + x < 25.0);
        }

        public DelegateCommand<int> SelectModeCommand { get; }

        public int SelectedModeIndex
        {
            get => _selectedModeIndex;
            set
            {
                // Restarts the new path at its beginning and persists the choice.
                if (SetValue(ref _selectedModeIndex, value))
                {
                    _position = 0.0;
                    SaveSettings();
                }
            }
        }

        public double Angle
        {
            get => _angle;
            set
            {
                SetValue(ref _angle, value);
            }
        }

        public double Radius
        {
            get => _radius;
            set
            {
                // Right depends on the radius, so it is re-raised along with the text and the
                // command state.
                if (SetValue(ref _radius, value))
                {
                    SaveSettings();

                    RaisePropertyChanged(nameof(Right));
                    RaisePropertyChanged(nameof(RadiusText));
                    ChangeRadiusCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// The shown radius uses the sensor's YSize, or 325 when no data has arrived. For example,
        /// radius 10 gives 10 × 325 × 0.1 / 10 = 32.5.
        /// </summary>
        public string RadiusText => string.Format(Strings.Feedback_Follow_ParameterRadius_Text, _radius * (_copCurveData?.YSize ?? 325.0) * 0.1 / 10.0);

        public double Speed
        {
            get => _speed;
            set
            {
                if (SetValue(ref _speed, value))
                {
                    SaveSettings();

                    RaisePropertyChanged(nameof(SpeedText));
                    ChangeSpeedCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Speed 1 is shown as 25, and the maximum of 8 is shown as 200.
        /// </summary>
        public string SpeedText => string.Format(Strings.Feedback_Follow_ParameterSpeed_Text, _speed * 200.0 / 8.0);

        public double Tolerance
        {
            get => _tolerance;
            set
            {
                if (SetValue(ref _tolerance, value))
                {
                    SaveSettings();

                    RaisePropertyChanged(nameof(Size));
                    RaisePropertyChanged(nameof(Top));
                    RaisePropertyChanged(nameof(Right));
                    RaisePropertyChanged(nameof(ToleranceText));
                    ChangeToleranceCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// For example, tolerance 5 with no data gives 5 × 325 × 0.1 × 0.17 = 27.625.
        /// </summary>
        public string ToleranceText => string.Format(Strings.Feedback_Follow_ParameterTolerance_Text, _tolerance * (_copCurveData?.YSize ?? 325.0) * 0.1 * 0.17);

        public double Top
        {
            get => _top;
            set => SetValue(ref _top, value);
        }

        public double Right
        {
            get => _right;
            set => SetValue(ref _right, value);
        }

        /// <summary>
        /// Diameter of the target marker, derived from the tolerance. Tolerance 5 gives 1.74.
        /// </summary>
        public double Size => 0.174 * _tolerance * 2;

        public bool? IsActive
        {
            get => _isActive;
            // A null value is stored as false, so the getter never returns null.
            set => SetValue(ref _isActive, value == true);
        }

        public DelegateCommand<double> ChangeRadiusCommand { get; }

        public DelegateCommand<double> ChangeSpeedCommand { get; }

        public DelegateCommand<double> ChangeToleranceCommand { get; }

        public ObraNexCOP.COPData CopCurveData
        {
            get => _copCurveData;
            // Each sample advances the game by the time elapsed since the previous sample. The
            // first sample after Start only records the time.
            set
            {
                SetValue(ref _copCurveData, value);

                if (_lastTime != null)
                {
                    Update(_timer.Elapsed - _lastTime.Value);
                }

                _lastTime = _timer.Elapsed;

                RaisePropertyChanged(nameof(RadiusText));
                RaisePropertyChanged(nameof(SpeedText));
                RaisePropertyChanged(nameof(ToleranceText));
            }
        }

        /// <summary>
        /// Zoom is fixed for this game.
        /// </summary>
        public double Zoom => 0.5;

        public bool AlwaysActive
        {
            get => _alwaysActive;
            set => SetValue(ref _alwaysActive, value);
        }

        public void Start()
        {
            // Clearing _lastTime makes the first sample after a restart take no time step.
            Angle = 0.5;
            _lastTime = null;

            _timer.Restart();
        }

        public void Stop()
        {
            _timer.Stop();
        }

        /// <summary>
        /// Compares the pressure point with the current target and, if it is on target, advances
        /// the target by deltaTime.
        /// </summary>
        private void Update(TimeSpan deltaTime)
        {
            // Scales the X offsets so the same radius covers the same distance on both axes of a
            // non-square sensor.
            double factorX = _copCurveData.XSize / _copCurveData.YSize;

            // Both coordinates are offsets from the fixed centre 0.35 / 1.75 that the targets use.
            double pressX = 0.35 - _copCurveData.RelativForces[0];
            double pressY = 1.75 - _copCurveData.RelativForces[1];

            switch (_selectedModeIndex)
            {
                case 0:
                {
                    var targetX = 0.35 + _radius * 0.1 * Math.Cos(_position / 40.0 * 3.141) / factorX;
                    var targetY = 1.75 + _radius * 0.1 * Math.Sin(_position / 40.0 * 3.141);
                    // The check passes when the distance is at most tolerance / 10. For example,
                    // tolerance 5 allows a distance of 0.5.
                    IsActive = (Math.Abs(pressX - targetX) * Math.Abs(pressX - targetX) + Math.Abs(pressY - targetY) * Math.Abs(pressY - targetY)) <= _tolerance * _tolerance / 100.0;

                    if (_isActive || _alwaysActive)
                    {
                        // At speed 1 the position moves 20 units per second, so one 40-unit cycle
                        // takes 2 seconds. For example, 0.1 s adds 2. The cycle maps to an angle
                        // from 0 to about π and then wraps to 0.
                        _position = (_position + deltaTime.TotalSeconds / 2.0 * 40.0 * _speed) % 40.0;
                    }

                    // In the circle mode the marker's Top and Right stay fixed, and the motion is
                    // passed to the view through Angle.
                    Top = 350.0 * 1.75 - Size / 2.0;
                    Right = 350.0 * 0.35 - Size / 2.0 - _radius * 10.0;
                    Angle = _position;
                    break;
                }
                case 1:
                {
                    var targetX = 0.35 + _radius * 0.1 * Math.Cos(_position / 40.0 * 3.141) / factorX;
                    var targetY = 0.35;
                    IsActive = (Math.Abs(pressX - targetX) * Math.Abs(pressX - targetX) + Math.Abs(pressY - targetY) * Math.Abs(pressY - targetY)) <= _tolerance * _tolerance / 100.0;

                    if (_isActive || _alwaysActive)
                    {
                        _position = (_position + deltaTime.TotalSeconds / 2.0 * 40.0 * _speed) % 40.0;
                    }

                    Angle = 0.5;
                    Top = 350.0 * 0.35 - Size / 2.0;
                    // In the line modes Angle is held at 0.5 and the marker is moved instead. For
                    // example, with radius 10, tolerance 5 and position 0, Right = 122.5 − 0.87 −
                    // 100 = 21.63.
                    Right = 350.0 * 0.35 - Size / 2.0 - _radius * 10.0 * Math.Cos(_position / 40.0 * 3.141);
                    break;
                }
                default:
                {
                    var targetX = 0.35;
                    var targetY = 1.75 - _radius * 0.1 * Math.Cos(_position / 40.0 * 3.141);
                    IsActive = (Math.Abs(pressX - targetX) * Math.Abs(pressX - targetX) + Math.Abs(pressY - targetY) * Math.Abs(pressY - targetY)) <= _tolerance * _tolerance / 100.0;

                    if (_isActive || _alwaysActive)
                    {
                        _position = (_position + deltaTime.TotalSeconds / 2.0 * 40.0 * _speed) % 40.0;
                    }

                    Angle = 0.5;
                    Top = 350.0 * 1.75 - Size / 2.0 - _radius * 10.0 * Math.Cos(_position / 40.0 * 3.141);
                    Right = 350.0 * 0.35 - Size / 2.0;
                    break;
                }
            }
        }

        private void SaveSettings()
        {
            // The JSON keys match those read in the constructor, so saved values load on the next
            // construction. With no provider nothing is saved.
            _settings?.SetSettingsValue(Constants.MAT_FEEDBACK_FOLLOW_PARAMETER, JsonConvert.SerializeObject(new
            {
                selectedModeIndex = _selectedModeIndex,
                Radius = _radius,
                Speed = _speed,
                Tolerance = _tolerance
            }, Formatting.Indented));
        }
    }
}
