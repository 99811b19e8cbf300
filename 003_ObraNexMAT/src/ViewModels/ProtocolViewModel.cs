/*
 * Backs a protocol dialog for one test: it loads or creates the test's MATProtocol, exposes four
 * slider values, a free text and a short comment for binding, and writes every edit back through
 * the AthletDataModel. It also draws a history curve for one selected slider. The constructor
 * depends on its order of steps: reset the fields, set opacity from the test's age, load or create
 * the protocol, then send change notices while ignoreUpdate blocks writes. Slider setters select
 * their curve and call ValueChanged, and text setters call LostFocus; both compare the screen with
 * the stored protocol through dataChanged before calling updateProtocol. updateCurve rebuilds
 * ProtocolViewResults from earlier tests' protocols and refreshes the check and warning signs.
 */
namespace ObraNex.MAT.ViewModels
{
    using ObraNex.Data.ORM;
    using ObraNex.MAT.Models;
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.DataAnnotations;
    using DevExpress.Mvvm.POCO;
    using DevExpress.Xpf.Charts;

    internal partial class ProtocolViewModel : BindableBase
    {
        /// <summary>
        /// Source of the test and its history, and the only path to persistence: every write goes
        /// through updateProtocol or UpdateTraining on it.
        /// </summary>
        private readonly AthletDataModel _athleteDataModel;
        /// <summary>
        /// While true, ValueChanged and LostFocus return at once, so a setter reached during
        /// loading or its change notices cannot write the protocol back.
        /// </summary>
        private bool ignoreUpdate;
        /// <summary>
        /// Opacity used when the test is older than the mainParam3 window; otherwise Transparenz is
        /// 1.0.
        /// </summary>
        private const double DIMMEDTRANPARENZ = 0.5;
        /// <summary>
        /// Loaded once in the constructor; its Protocol is the record that dataChanged compares
        /// against and that the edits are copied into.
        /// </summary>
        private readonly MldTest _currentTest;
        /// <summary>
        /// Closes whatever IClosable the view passes in; nothing is saved here, because each edit
        /// has already been written by its setter.
        /// </summary>
        public DelegateCommand<IClosable> OkCommand { get; }

        /// <summary>
        /// Backing fields for the sliders; the constructor sets them directly so that no setter
        /// side effects run while loading.
        /// </summary>
        private int _slider1;
        private int _slider2;
        private int _slider3;
        private int _slider4;

        /// <summary>
        /// Curve selection flags; getAuswahl reads them from 1 to 4 and takes the first one that is
        /// true.
        /// </summary>
        private bool _show1;
        private bool _show2;
        private bool _show3;
        private bool _show4;

        private string _userText;
        private string _shortComment;
        private bool _training;

        /// <summary>
        /// Set to null by initViewModel, created lazily by the getter, and replaced on every
        /// updateCurve call.
        /// </summary>
        private ProtocolViewResults _protocolResults;
        private double _transparenz;
        private Visibility _showChecked;
        private Visibility _showExclamationMark;
        /// <summary>
        /// Starts from the transparentColor settings and is replaced by the selected slider's own
        /// color once updateCurve gets past its history check.
        /// </summary>
        private Color _chartColor;
        private bool active;

        /// <summary>
        /// testId must be found by getTest, because the returned test is used without a null check.
        /// </summary>
        public ProtocolViewModel(AthletDataModel athleteDataModel, Guid testId)
        {
            _show1 = true;
            _userText = Strings.ProtocolViewModel_UserText_Default;
            _shortComment = Strings.ProtocolViewModel_ShortComment_Default;
            _transparenz = 1.0;
            _showChecked = Visibility.Collapsed;
            _showExclamationMark = Visibility.Collapsed;
            _chartColor = Color.FromRgb((byte)ObraNex.MAT.Properties.Settings.Default.transparentColorr, (byte)ObraNex.MAT.Properties.Settings.Default.transparentColorg, (byte)ObraNex.MAT.Properties.Settings.Default.transparentColorb);

            _athleteDataModel = athleteDataModel;
            _currentTest = athleteDataModel.getTest(testId);
            OkCommand = new DelegateCommand<IClosable>(x => x.Close());
            Title = string.Format(Strings.ProtocolViewModel_Title, _currentTest.Datum, _currentTest.Datum);

            // Resets the sliders to Limits.defaultSlider, clears the user text and all Show flags;
            // the default ShortComment set above survives because initViewModel leaves it alone.
            initViewModel();

            _training = _currentTest.Training; // must be updated in every case

            // The test is shown at full opacity for mainParam3 hours after its date: with a value
            // of 24 and a test dated 10:00, it stays at 1.0 until 10:00 the next day and drops to
            // 0.5 after that.
            if (_currentTest.Datum.AddHours(ObraNex.MAT.Properties.Settings.Default.mainParam3) > System.DateTime.Now)
            {
                active = true;
                Transparenz = 1.0;
            }
            else
            {
                active = false;
                ShowExclamationMark = Visibility.Collapsed;
                ShowChecked = Visibility.Collapsed;
                Transparenz = DIMMEDTRANPARENZ;
            }

            // Always 0 at this point, since initViewModel has just cleared every Show flag.
            int auswahl = getAuswahl();

            var protocol = _currentTest.Protocol;

            // Existing protocol: its stored values go into the fields directly, so the slider
            // setters do not run.
            if (protocol != null)
            {
                // Raised before Show1 is assigned, so nothing triggered while loading can save
                // over the stored protocol.
                ignoreUpdate = true;
                _userText = protocol.UserText; 
                _shortComment = protocol.ShortComment;
                _slider1 = protocol.Slider1;
                _slider2 = protocol.Slider2;
                _slider3 = protocol.Slider3;
                _slider4 = protocol.Slider4;

                // With auswahl 0, the branch below selects slider 1; assigning through the Show1
                // property rather than the field raises its notice and draws curve 1 at once.
                if (auswahl == 0)
                {
                    Show1 = true;
                }
                if (auswahl == 1)
                {
                    Show1 = true;
                }
                if (auswahl == 2)
                {
                    Show2 = true;
                }
                if (auswahl == 3)
                {
                    Show3 = true;
                }
                if (auswahl == 4)
                {
                    Show4 = true;
                }

                ignoreUpdate = false;
            }
            else
            {
                // No protocol yet: reset to defaults again and attach a new MATProtocol that holds
                // them, so dataChanged has a record to compare with from now on.
                initViewModel();

                // create new Protocol
                _currentTest.Protocol = new MATProtocol();

                protocol = _currentTest.Protocol;
                protocol.Slider1 = _slider1;
                protocol.Slider2 = _slider2;
                protocol.Slider3 = _slider3;
                protocol.Slider4 = _slider4;
                protocol.UserText = _userText;
                protocol.ShortComment = _shortComment;

                // Saved at once, so opening the dialog for such a test stores default sliders, an
                // empty user text and the default short comment.
                _athleteDataModel.updateProtocol(_currentTest.TestExecutedID);
                // Set on the field, so no curve is drawn here; the final updateCurve call below
                // draws it.
                _show1 = true;
            }

            // The fields were set without notices, so bindings are told now, with writes still
            // blocked while the notices are sent.
            ignoreUpdate = true;

            RaisePropertyChanged(nameof(Slider1));
            RaisePropertyChanged(nameof(Slider2));
            RaisePropertyChanged(nameof(Slider3));
            RaisePropertyChanged(nameof(Slider4));
            RaisePropertyChanged(nameof(UserText));

            ignoreUpdate = false;
            // Runs with ignoreUpdate false and draws the curve for the slider selected now.
            updateCurve(getAuswahl());
        }

        /// <summary>
        /// Returns the fields to a blank state without notifying or saving; callers raise whatever
        /// notices they need afterwards. ShortComment and Training are not touched.
        /// </summary>
        private void initViewModel()
        {
            _userText = string.Empty;
            _slider1 = ObraNex.Data.Limits.defaultSlider;
            _slider2 = ObraNex.Data.Limits.defaultSlider;
            _slider3 = ObraNex.Data.Limits.defaultSlider;
            _slider4 = ObraNex.Data.Limits.defaultSlider;
            _show1 = false;
            _show2 = false;
            _show3 = false;
            _show4 = false;
            active = true;
            _protocolResults = null;
        }

        /// <summary>
        /// Reads the values last copied into the stored protocol, not the fields. The check mark
        /// shows when all four sliders lie within their settings bounds, and the exclamation mark
        /// shows when any one is outside. With no test or no protocol, both signs are hidden.
        /// </summary>
        private void updateSigns()
        {
            if (_currentTest == null || _currentTest.Protocol == null)
            {
                ShowChecked = Visibility.Collapsed;
                ShowExclamationMark = Visibility.Collapsed;

                return;
            }

            var protocol = _currentTest.Protocol;

            // Each slider has one upper bound and one lower bound from settings, and a single
            // violation among the eight comparisons is enough for the warning.
            if ((protocol.Slider1 > ObraNex.MAT.Properties.Settings.Default.symbolBack) ||
                (protocol.Slider2 > ObraNex.MAT.Properties.Settings.Default.symbolValues) ||
                (protocol.Slider3 > ObraNex.MAT.Properties.Settings.Default.symbolNegative) ||
                (protocol.Slider4 > ObraNex.MAT.Properties.Settings.Default.symbolBack1) ||
                (protocol.Slider1 < ObraNex.MAT.Properties.Settings.Default.symbolTransparenz) ||
                (protocol.Slider2 < ObraNex.MAT.Properties.Settings.Default.symbolSlider2) ||
                (protocol.Slider3 < ObraNex.MAT.Properties.Settings.Default.symbolSlider3) ||
                (protocol.Slider4 < ObraNex.MAT.Properties.Settings.Default.symbolSlider4))
            {
                ShowChecked = Visibility.Collapsed;
                ShowExclamationMark = Visibility.Visible;
            }
            else
            {
                ShowChecked = Visibility.Visible;
                ShowExclamationMark = Visibility.Collapsed;
            }
        }

        public int Slider1
        {
            get
            {
                return _slider1;
            }
            // Runs even while ignoreUpdate is true: Show1 still draws the curve, and only
            // ValueChanged returns early.
            set
            {
                _slider1 = value;
                Show1 = true;

                ValueChanged();
                RaisePropertyChanged(nameof(Slider1));
            }
        }

        public int Slider2
        {
            get
            {
                return _slider2;
            }
            set
            {
                _slider2 = value;
                Show2 = true;

                ValueChanged();
                RaisePropertyChanged(nameof(Slider2));
            }
        }
        public int Slider3
        {
            get
            {
                return _slider3;
            }
            set
            {
                _slider3 = value;
                // Other Show flags are not cleared, and ValueChanged redraws for getAuswahl, the
                // lowest flag that is set. So with Show1 already true, moving Slider3 first draws
                // curve 3 and then, if the value differs from the protocol, redraws curve 1.
                Show3 = true;

                ValueChanged();
                RaisePropertyChanged(nameof(Slider3));
            }
        }
        public int Slider4
        {
            get
            {
                return _slider4;
            }
            set
            {
                _slider4 = value;
                Show4 = true;

                ValueChanged();
                RaisePropertyChanged(nameof(Slider4));
            }
        }

        public bool Show1
        {
            get
            {
                return _show1;
            }
            // SetValue's result is not checked, so the curve is redrawn even if the flag was
            // already true; setting false only stores the flag and leaves the curve as it is.
            set
            {
                SetValue(ref _show1, value, nameof(Show1));
                if (value)
                {
                    updateCurve(1);
                }
            }
        }

        public bool Show2
        {
            get
            {
                return _show2;
            }
            set
            {
                SetValue(ref _show2, value, nameof(Show2));
                if (value)
                {
                    updateCurve(2);
                }
            }
        }

        public bool Show3
        {
            get
            {
                return _show3;
            }
            set
            {
                SetValue(ref _show3, value, nameof(Show3));
                if (value)
                {
                    updateCurve(3);
                }
            }
        }

        public bool Show4
        {
            get
            {
                return _show4;
            }
            set
            {
                SetValue(ref _show4, value, nameof(Show4));
                if (value)
                {
                    updateCurve(4);
                }
            }
        }

        public string UserText
        {
            get
            {
                return _userText;
            }
            // The notice is raised even when the text is unchanged; LostFocus saves only if the
            // text differs from the protocol.
            set
            {
                _userText = value;
                LostFocus();

                RaisePropertyChanged(nameof(UserText));
            }
        }

        public string ShortComment
        {
            get
            {
                return _shortComment;
            }
            set
            {
                SetValue(ref _shortComment, value, nameof(ShortComment));
                // LostFocus runs even when SetValue finds the value unchanged; dataChanged then
                // keeps it from saving.
                LostFocus();
            }
        }

        public bool Training
        {
            get
            {
                return _training;
            }
            set
            {
                // Saves only on a real change, since SetValue returns false for an equal value.
                if (SetValue(ref _training, value, nameof(Training)))
                {
                    _athleteDataModel.UpdateTraining(_currentTest, _training);
                }
            }
        }

        public ProtocolViewResults ProtocolResults
        {
            get
            {
                // Never returns null, even after initViewModel has cleared the field.
                if (_protocolResults == null)
                {
                    _protocolResults = new ProtocolViewResults();
                }
                return _protocolResults;
            }
            set
            {
                SetValue(ref _protocolResults, value, nameof(ProtocolResults));
            }
        }

        public double Transparenz
        {
            get
            {
                return _transparenz;
            }
            set
            {
                SetValue(ref _transparenz, value, nameof(Transparenz));
            }
        }

        public Visibility ShowChecked
        {
            get
            {
                return _showChecked;
            }
            set
            {
                SetValue(ref _showChecked, value, nameof(ShowChecked));
            }
        }

        public Visibility ShowExclamationMark
        {
            get
            {
                return _showExclamationMark;
            }
            set
            {
                SetValue(ref _showExclamationMark, value, nameof(ShowExclamationMark));
            }
        }

        public Color ChartColor
        {
            get
            {
                return _chartColor;
            }
            set
            {
                SetValue(ref _chartColor, value, nameof(ChartColor));
            }
        }

        public string Title { get; }

        /// <summary>
        /// Returns the number, which parameter is activated
        /// </summary>
        /// <returns>number of checked parameter</returns>
        private int getAuswahl()
        {
            // 0 means no flag is set; when several are set, the lowest wins, so Show2 and Show4
            // both true give 2.
            int auswahl = 0;
            if (_show1)
            {
                auswahl = 1;
            }
            else if (_show2)
            {
                auswahl = 2;
            }
            else if (_show3)
            {
                auswahl = 3;
            }
            else if (_show4)
            {
                auswahl = 4;
            }

            return auswahl;
        }

        /// <summary>
        /// Rebuilds the chart data for one slider from the protocols of earlier tests; the signs
        /// are refreshed first, even when auswahl is out of range.
        /// </summary>
        private void updateCurve(int auswahl)
        {
            updateSigns();

            // The old results are dropped before any check, so an early return leaves an empty set
            // in the field.
            _protocolResults = new ProtocolViewResults();

            // Returning here, or at the history check below, also skips the ProtocolResults notice
            // at the end.
            if ((auswahl < 1) || (auswahl > 4))
            {
                return;
            }

            try
            {
                var testActionList = _athleteDataModel.getPrevTestActionList(_currentTest.TestExecutedID);

                // Fewer earlier tests than the showchecked1 setting means no curve is built.
                if (testActionList == null || testActionList.Count < ObraNex.MAT.Properties.Settings.Default.showchecked1)
                {
                    return;
                }

                // Reverses the returned list in place; after that, the first entry gives the left
                // date label and the last entry the right one.
                testActionList.Reverse();

                _protocolResults.VerlaufLinksText = testActionList.First().Test.DisplayDatum;
                _protocolResults.VerlaufRechtsText = testActionList.Last().Test.DisplayDatum;

                string message = string.Empty;
                int value = 0;

                foreach (var testAction in testActionList)
                {
                    // Entries with no test or no protocol add neither a point nor a tooltip, so
                    // Verlauf and ToolTipText grow together and stay aligned by index.
                    message = string.Empty;

                    if (testAction?.Test != null)
                    {
                        var protocol = testAction.Test.Protocol;

                        if (protocol != null)
                        {
                            if (auswahl == 1)
                            {
                                value = protocol.Slider1;
                                _protocolResults.Verlauf.Add(value);

                                // A value outside the settings bounds is still plotted; it only
                                // gets the invalid-value text in its tooltip.
                                if ((value < ObraNex.MAT.Properties.Settings.Default.database1value) || (value > ObraNex.MAT.Properties.Settings.Default.database20))
                                {
                                    message = Strings.ProtocolViewModel_ErrorMessage_InvalidValue;
                                }
                            }
                            if (auswahl == 2)
                            {
                                value = protocol.Slider2;
                                _protocolResults.Verlauf.Add(value);

                                if ((value < ObraNex.MAT.Properties.Settings.Default.database2value) || (value > ObraNex.MAT.Properties.Settings.Default.database22))
                                {
                                    message = Strings.ProtocolViewModel_ErrorMessage_InvalidValue;
                                }
                            }
                            if (auswahl == 3)
                            {
                                value = protocol.Slider3;
                                _protocolResults.Verlauf.Add(value);

                                if ((value < ObraNex.MAT.Properties.Settings.Default.database3value) ||
                                    (value > ObraNex.MAT.Properties.Settings.Default.database24))
                                {
                                    message = Strings.ProtocolViewModel_ErrorMessage_InvalidValue;
                                }
                            }
                            if (auswahl == 4)
                            {
                                value = protocol.Slider4;
                                _protocolResults.Verlauf.Add(value);

                                if ((value < ObraNex.MAT.Properties.Settings.Default.database4value) || (value > ObraNex.MAT.Properties.Settings.Default.database25))
                                {
                                    message = Strings.ProtocolViewModel_ErrorMessage_InvalidValue;
                                }
                            }
                            // Passes the message, the test's display date, the plotted value and
                            // that test's short comment as format arguments 0 to 3.
                            _protocolResults.ToolTipText.Add(
                                string.Format(Strings.ProtocolViewModel_Tooltip, message, testAction.Test.DisplayDatum, value, protocol.ShortComment));
                        }
                    }
                }

                // Axis text, both Y labels and ChartColor come from a separate group of settings
                // for each slider.
                if (auswahl == 1)
                {
                    _protocolResults.XAchse = ObraNex.MAT.Properties.Settings.Default.defaultShow3;
                    _protocolResults.VerlaufLabelYOben = ObraNex.MAT.Properties.Settings.Default.basic;
                    _protocolResults.VerlaufLabelYUnten = ObraNex.MAT.Properties.Settings.Default.defaultShow4;
                    ChartColor = Color.FromRgb((byte)ObraNex.MAT.Properties.Settings.Default.transparentColorr1, (byte)ObraNex.MAT.Properties.Settings.Default.transparentColorg1, (byte)ObraNex.MAT.Properties.Settings.Default.transparentColorb1);
                }

                if (auswahl == 2)
                {
                    _protocolResults.XAchse = ObraNex.MAT.Properties.Settings.Default.defaultShow2;
                    _protocolResults.VerlaufLabelYOben = ObraNex.MAT.Properties.Settings.Default.defaultShow8;
                    _protocolResults.VerlaufLabelYUnten = ObraNex.MAT.Properties.Settings.Default.showexclamationmark2;
                    ChartColor = Color.FromRgb((byte)ObraNex.MAT.Properties.Settings.Default.transparentColorr2, (byte)ObraNex.MAT.Properties.Settings.Default.transparentColorg2, (byte)ObraNex.MAT.Properties.Settings.Default.transparentColorb2);
                }

                if (auswahl == 3)
                {
                    _protocolResults.XAchse = ObraNex.MAT.Properties.Settings.Default.defaultText2;
                    _protocolResults.VerlaufLabelYOben = ObraNex.MAT.Properties.Settings.Default.parameters15;
                    _protocolResults.VerlaufLabelYUnten = ObraNex.MAT.Properties.Settings.Default.parameters16;
                    ChartColor = Color.FromRgb((byte)ObraNex.MAT.Properties.Settings.Default.transparentColorr3, (byte)ObraNex.MAT.Properties.Settings.Default.transparentColorg3, (byte)ObraNex.MAT.Properties.Settings.Default.transparentColorb3);
                }

                if (auswahl == 4)
                {
                    _protocolResults.XAchse = ObraNex.MAT.Properties.Settings.Default.taskFarthestForward;
                    _protocolResults.VerlaufLabelYUnten = ObraNex.MAT.Properties.Settings.Default.penaltyAvg;
                    _protocolResults.VerlaufLabelYOben = ObraNex.MAT.Properties.Settings.Default.defaultKey7;
                    ChartColor = Color.FromRgb((byte)ObraNex.MAT.Properties.Settings.Default.transparentColorr4, (byte)ObraNex.MAT.Properties.Settings.Default.transparentColorg4, (byte)ObraNex.MAT.Properties.Settings.Default.transparentColorb4);
                }
            }
            catch
            {
            }

            // Also reached after a swallowed exception, in which case the view receives whatever
            // points were added before the failure.
            RaisePropertyChanged(nameof(ProtocolResults));
        }

        /// <summary>
        /// True when the screen differs from the stored protocol; a test without a protocol counts
        /// as changed.
        /// </summary>
        private bool dataChanged()
        {
            // String comparisons use ordinary ordinal equality, so a change of letter case alone
            // counts as changed.
            var protocol = _currentTest?.Protocol;
            return protocol == null
                || protocol.UserText != UserText || protocol.ShortComment != ShortComment
                || protocol.Slider1 != Slider1 || protocol.Slider2 != Slider2
                || protocol.Slider3 != Slider3 || protocol.Slider4 != Slider4;
        }

        /// <summary>
        /// Saves only the two texts; the slider values in the protocol stay as they are, even when
        /// they are what made dataChanged true.
        /// </summary>
        [Command]
        public void LostFocus()
        {
            if (ignoreUpdate)
            {
                return;
            }

            if (dataChanged())
            {
                if (_currentTest == null)
                {
                    return;
                }

                // Protocol
                if (_currentTest.Protocol == null)
                {
                    _currentTest.Protocol = new MATProtocol();
                }

                var protocol = _currentTest.Protocol;

                protocol.UserText = UserText;
                protocol.ShortComment = ShortComment;

                bool ok = _athleteDataModel.updateProtocol(_currentTest.TestExecutedID);
            }
        }

        /// <summary>
        /// Copies all six values into the protocol, saves it and redraws the curve for the current
        /// selection; does nothing when the screen already matches the stored protocol.
        /// </summary>
        [Command]
        public void ValueChanged()
        {
            if (ignoreUpdate)
            {
                return;
            }
            if (dataChanged())
            {
                if (_currentTest == null)
                {
                    return;
                }

                // Protocol
                if (_currentTest.Protocol == null)
                {
                    _currentTest.Protocol = new MATProtocol();
                }

                var protocol = _currentTest.Protocol;

                protocol.Slider1 = Slider1;
                protocol.Slider2 = Slider2;
                protocol.Slider3 = Slider3;
                protocol.Slider4 = Slider4;
                protocol.UserText = UserText;
                protocol.ShortComment = ShortComment;

                bool ok = _athleteDataModel.updateProtocol(_currentTest.TestExecutedID);

                updateCurve(getAuswahl());
            }
        }
    }
}
