/*
 * Routes live center-of-pressure samples to the selected entry in Recordings, which either feeds
 * them to the active mini game (LiveView, kept at index 0) or stores them with timestamps
 * (Recording). LiveView's RecordCommand calls StartNewRecording. Each recording stops itself after
 * its length has passed and then selects the live view again. From then on it can be replayed by
 * moving Position over its own copy of the center-of-pressure view model. While a finished
 * recording is selected, ActiveMiniGame switches to the recording mini game, and several
 * properties re-raise change notifications so the bindings follow that switch.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using ObraNex.Data.DBInterface;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.ViewModels
{
    public sealed class FeedbackViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Returned by ActiveMiniGame whenever a finished Recording is selected, so it replaces
        /// whichever mini game the index points to.
        /// </summary>
        private readonly RecordingMiniGame _recordingMiniGame;
        private readonly CenterOfPreasureViewModel _copViewModel;
        private readonly MeasureModel _measureModel;
        /// <summary>
        /// Indexed by SelectedMiniGameIndex, so only values 0 to 2 are valid, and ActiveMiniGame
        /// throws for any other value while the live view is selected.
        /// </summary>
        private readonly IMiniGame[] _miniGames;
        private double _weightInKg;
        private int _selectedMiniGameIndex;
        private IRecording _selectedRecording;
        private bool _isNotRecordingNow;
        /// <summary>
        /// Numbers the recording titles. It only grows, so names keep counting up after older
        /// recordings are dropped from the list.
        /// </summary>
        private int _recordingIndex;

        public FeedbackViewModel(CenterOfPreasureViewModel copViewModel, MeasureModel measureModel, ISettingsProvider settingsProvider)
        {
            _recordingMiniGame = new RecordingMiniGame();
            _isNotRecordingNow = true;
            _recordingIndex = 1;
            _copViewModel = copViewModel;
            _measureModel = measureModel;
            // Order fixes the index: 0 balance, 1 trace, 2 follow. MiniGameTrace gets a lambda, so
            // it reads ScrollViewer when called, after the view has set it.
            _miniGames = new IMiniGame[]
            {
                new MiniGameBalance(),
                new MiniGameTrace(() => ScrollViewer),
                new MiniGameFollow(settingsProvider)
            };
            Recordings = new ObservableCollection<IRecording>
            {
                new LiveView(this, copViewModel)
            };
            // Assigned to the field, so no change notification is raised during construction.
            _selectedRecording = Recordings.First();

            // In the designer, the constructor returns before subscribing and before creating the
            // commands, so both commands stay null and no tare or mini game start happens.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                return;
            }

            copViewModel.PropertyChanged += CopViewModel_OnPropertyChanged;

            SelectMiniGameCommand = new DelegateCommand<int>(x => SelectedMiniGameIndex = x);
            TareCommand = new DelegateCommand(Tare);

            // With a chain already running, the constructor skips the tare. Tare itself handles
            // both states, and TareCommand can still run it later.
            if (_measureModel.CurrentState != MeasureModel.StateEnum.running)
            {
                Tare();
            }

            // Here ActiveMiniGame is _miniGames[0], because the selected entry is LiveView, so
            // ViewingRecording is false.
            ActiveMiniGame.Start();
        }

        public ScrollViewer ScrollViewer { get; set; }

        public void StartNewRecording(int seconds)
        {
            // The Recording constructor starts its stopwatch, so sample collection begins with the
            // next CopCurveData change.
            Recording newRecording = new Recording(_recordingIndex++, this, _copViewModel, TimeSpan.FromSeconds(seconds));

            Recordings.Add(newRecording);
            SelectedRecording = newRecording;

            // The list is capped at five entries. Removing index 1 drops the oldest recording and
            // keeps the live view at index 0 for BackToLive.
            if (Recordings.Count > 5)
            {
                Recordings.RemoveAt(1);
            }

            IsNotRecordingNow = false;
        }

        public DelegateCommand<int> SelectMiniGameCommand { get; }

        /// <summary>
        /// ActiveMiniGame must be read before SetValue because it depends on the index. When a
        /// finished recording is selected, old and new are both the recording mini game, which is
        /// then stopped and started again.
        /// </summary>
        public int SelectedMiniGameIndex
        {
            get => _selectedMiniGameIndex;
            set
            {
                IMiniGame old = ActiveMiniGame;
                if (SetValue(ref _selectedMiniGameIndex, value))
                {
                    old?.Stop();
                    ActiveMiniGame.Start();
                    RaisePropertyChanged(nameof(ActiveMiniGame));
                }
            }
        }

        /// <summary>
        /// Example: index 2 with LiveView selected gives MiniGameFollow. If a stopped Recording is
        /// selected instead, the recording mini game is returned.
        /// </summary>
        public IMiniGame ActiveMiniGame => ViewingRecording ? _recordingMiniGame : _miniGames[_selectedMiniGameIndex];

        public double WeightInKg
        {
            get => _weightInKg;
            set => SetValue(ref _weightInKg, value);
        }

        public DelegateCommand TareCommand { get; }

        public ObservableCollection<IRecording> Recordings { get; }

        public IRecording SelectedRecording
        {
            get => _selectedRecording;
            set
            {
                if (SetValue(ref _selectedRecording, value))
                {
                    RaisePropertyChanged(nameof(ViewingRecording));
                    RaisePropertyChanged(nameof(ViewingRecordingWithTarget));
                    RaisePropertyChanged(nameof(ActiveMiniGame));
                }
            }
        }

        /// <summary>
        /// Set false by StartNewRecording and true by a Recording when its time runs out. Dependent
        /// properties are re-raised so bindings see the change in viewing state.
        /// </summary>
        public bool IsNotRecordingNow
        {
            get => _isNotRecordingNow;
            set
            {
                if (SetValue(ref _isNotRecordingNow, value))
                {
                    RaisePropertyChanged(nameof(ViewingRecording));
                    RaisePropertyChanged(nameof(ViewingRecordingWithTarget));
                    RaisePropertyChanged(nameof(ActiveMiniGame));
                }
            }
        }

        /// <summary>
        /// True only for a Recording whose stopwatch has stopped. LiveView, null and a
        /// still-running recording all give false.
        /// </summary>
        public bool ViewingRecording => (_selectedRecording as Recording)?.IsRecording == false;
        public bool ViewingRecordingWithTarget
        {
            get
            {
                // The second cast is reached only after the first test proved the selection is a
                // stopped Recording. HasTarget then tells whether any stored sample carries a
                // target angle.
                return (_selectedRecording as Recording)?.IsRecording == false && ((Recording) _selectedRecording)?.HasTarget == true;
            }
        } 

        /// <summary>
        /// Only removes the event subscription and leaves the measurement chain as it is.
        /// </summary>
        public void Dispose()
        {
            if (_copViewModel != null)
            {
                _copViewModel.PropertyChanged -= CopViewModel_OnPropertyChanged;
            }
        }

        /// <summary>
        /// This blocks the calling thread for up to one second (10 × 100 ms) until the half second of
        /// samples that the tare averages is acquired. DoTara then runs even if that count was not reached.
        /// </summary>
        private void Tare()
        {
            if (_measureModel.CurrentState == MeasureModel.StateEnum.running)
            {
                MeasureModel.ResultEnum restartMeasureResult = _measureModel.restartMeasureChain();
            }
            else
            {
                MeasureModel.ResultEnum startMeasureResult = _measureModel.startMeasureChain();
            }

            int localWaitTime = 0;
            // Example: with a sample rate of 100, waiting ends once 50 samples are acquired.
            while (localWaitTime < 1000 && _measureModel.AcquiredSamples < _measureModel.SampleRate / 2)
            {
                System.Threading.Thread.Sleep(100);
                localWaitTime = localWaitTime+100;
            }

            MeasureModel.ResultEnum dataRequestResult = _measureModel.DoTara();
        }

        private void CopViewModel_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only CopCurveData changes are forwarded. A finished recording ignores them in
            // OnDataReceived, so the live feed reaches the games only while LiveView or a running
            // recording is selected.
            if (e.PropertyName == nameof(_copViewModel.CopCurveData))
            {
                _selectedRecording.OnDataReceived(_copViewModel.CopCurveData, ActiveMiniGame);
            }
        }
    }

    /// <summary>
    /// Records timestamped center-of-pressure samples for a fixed length, along with follow-game
    /// targets, and afterwards replays them by moving Position.
    /// </summary>
    class Recording : BindableBase, IRecording
    {
        internal readonly Stopwatch _timer = new Stopwatch();
        private readonly FeedbackViewModel _feedbackViewModel;
        private CenterOfPreasureViewModel _copViewModel;
        private readonly TimeSpan _length;
        private double _position;
        private double? _targetAngle;
        private double? _targetTop;
        private double? _targetRight;
        private double? _targetSize;
        /// <summary>
        /// Fields are read positionally elsewhere: Item2 is the sample, and Item3 to Item6 are
        /// angle, top, right and size.
        /// </summary>
        private readonly System.Collections.Generic.List<(TimeSpan Time, ObraNex.ElroLin.ObraNexCOP.COPData CopData, double? Angle, double? Top, double? Right, double? Size)> _data = new System.Collections.Generic.List<(TimeSpan Time, ObraNex.ElroLin.ObraNexCOP.COPData CopData, double? Angle, double? Top, double? Right, double? Size)>();

        public Recording(int index, FeedbackViewModel feedbackViewModel, CenterOfPreasureViewModel liveData, TimeSpan length)
        {
            _feedbackViewModel = feedbackViewModel;
            _copViewModel = liveData;
            _length = length;
            Name = string.Format(Strings.FeedbackView_Recording_Title, index);
            _timer.Start();
            BackToLiveCommand = new DelegateCommand(BackToLive);
        }

        public bool IsRecording => _timer.IsRunning;

        public string TimeRemainingText => string.Format(Strings.FeedbackView_Recording_RemainingTime, (_length - _timer.Elapsed).TotalSeconds);

        /// <summary>
        /// Time of the last stored sample. An empty list yields default(TimeSpan), so this is 0.
        /// </summary>
        public double Length => _data.LastOrDefault().Time.TotalSeconds;

        public double Position
        {
            get => _position;
            set
            {
                if (SetValue(ref _position, value))
                {
                    // Picks the stored sample nearest in time. Example: samples at 0.0, 0.1 and
                    // 0.2 s with value 0.14 give the 0.1 s sample.
                    var j = _data.MinBy(x => Math.Abs(x.Time.TotalSeconds - value));
                    _copViewModel.CopCurveData = j.Item2;
                    _copViewModel.LastPos++;
                    TargetAngle = j.Item3;
                    TargetTop = j.Item4;
                    TargetRight = j.Item5;
                    TargetSize = j.Item6;
                    RaisePropertyChanged(nameof(PositionText));
                }
            }
        }

        public string PositionText => string.Format(Strings.FeedbackView_Recording_Position, _position);

        /// <summary>
        /// Each sample becomes "x;y", computed as 25 minus the first two relative forces and
        /// clamped to 0..50. Example: a force of 10 gives 15 and a force of -40 gives 50. Lines are
        /// joined with CRLF.
        /// </summary>
        public string Points => string.Join("\r\n",
            _data.Select(d => string.Format(@"{0};{1}", 1 * Math.Max(0, Math.Min(50, 25 - d.Item2.RelativForces[0])), 1 * Math.Max(0, Math.Min(50, 25 - d.Item2.RelativForces[1])))));

        public bool HasTarget => _data.Any(d => d.Item3 != null);

        public double? TargetAngle
        {
            get => _targetAngle;
            set => SetValue(ref _targetAngle, value);
        }

        public double? TargetTop
        {
            get => _targetTop;
            set => SetValue(ref _targetTop, value);
        }

        public double? TargetRight
        {
            get => _targetRight;
            set => SetValue(ref _targetRight, value);
        }

        public double? TargetSize
        {
            get => _targetSize;
            set => SetValue(ref _targetSize, value);
        }

        public string Name { get; }

        public CenterOfPreasureViewModel CopViewModel
        {
            get => _copViewModel;
            set => SetValue(ref _copViewModel, value);
        }

        public DelegateCommand BackToLiveCommand { get; }

        public void OnDataReceived(ObraNex.ElroLin.ObraNexCOP.COPData data, IMiniGame activeMiniGame)
        {
            // After the stopwatch stops, incoming live samples are ignored, so a finished
            // recording stays unchanged.
            if (!_timer.IsRunning)
            {
                return;
            }

            // The stop is detected on the first sample that arrives after the length has passed,
            // and that sample is not stored.
            if (_timer.Elapsed > _length)
            {
                _timer.Stop();
                _feedbackViewModel.IsNotRecordingNow = true;
                // Replay writes to this new instance rather than the shared live one, so scrubbing
                // Position does not raise the live PropertyChanged that FeedbackViewModel
                // forwards.
                CopViewModel = new CenterOfPreasureViewModel { CopCurveData = _copViewModel.CopCurveData, LastPos = 1 };
                var j = _data.LastOrDefault();
                // With no stored samples, this is 0, which equals the initial position. SetValue
                // then reports no change, and the nearest-sample lookup is skipped.
                Position = j.Time.TotalSeconds;
                RaisePropertyChanged(nameof(IsRecording));
                // Recordings.First() is the LiveView, which is kept at index 0.
                BackToLive();
            }
            else
            {
                activeMiniGame.CopCurveData = data;
                // Target values are stored only while MiniGameFollow is active. With any other
                // game they are null, and HasTarget stays false.
                _data.Add((_timer.Elapsed, data.Clone(), (activeMiniGame as MiniGameFollow)?.Angle, (activeMiniGame as MiniGameFollow)?.Top, (activeMiniGame as MiniGameFollow)?.Right, (activeMiniGame as MiniGameFollow)?.Size));
                // Total force divided by 1000. Example: 70000 gives 70.0.
                _feedbackViewModel.WeightInKg = data.TotalForce / 1000.0;
                RaisePropertyChanged(nameof(TimeRemainingText));
                RaisePropertyChanged(nameof(Length));
                RaisePropertyChanged(nameof(HasTarget));
                RaisePropertyChanged(nameof(Points));
            }
        }

        private void BackToLive()
        {
            _feedbackViewModel.SelectedRecording = _feedbackViewModel.Recordings.First();
        }
    }

    /// <summary>
    /// Always the first entry in Recordings. It passes each sample to the active mini game and
    /// updates the weight without storing anything.
    /// </summary>
    class LiveView : BindableBase, IRecording
    {
        private readonly FeedbackViewModel _feedbackViewModel;
        /// <summary>
        /// Recording length in seconds used by RecordCommand. It defaults to 5.
        /// </summary>
        private int _selectedLength = 5;

        public LiveView(FeedbackViewModel feedbackViewModel, CenterOfPreasureViewModel centerOfPreasureViewModel)
        {
            _feedbackViewModel = feedbackViewModel;
            CopViewModel = centerOfPreasureViewModel;
            // The lambda reads _selectedLength when it runs, so changes made after construction
            // apply.
            RecordCommand = new DelegateCommand(() => feedbackViewModel.StartNewRecording(_selectedLength));
        }

        public int SelectedLength
        {
            get => _selectedLength;
            set => SetValue(ref _selectedLength, value);
        }

        public DelegateCommand RecordCommand { get; }

        public string Name => Strings.FeedbackView_Live;

        public CenterOfPreasureViewModel CopViewModel { get; }

        public void OnDataReceived(ObraNex.ElroLin.ObraNexCOP.COPData data, IMiniGame activeMiniGame)
        {
            _feedbackViewModel.WeightInKg = data.TotalForce / 1000.0;
            activeMiniGame.CopCurveData = data;
        }
    }
}
