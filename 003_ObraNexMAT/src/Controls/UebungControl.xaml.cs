/*
 * Shows one exercise from a UEbungModel inside a WPF user control and reports user actions to its
 * parent as bubbling routed events. The model is handed to a UebungControlViewModel, which is the
 * DataContext of the inner panel. View-model edits, slider moves, combo box choices and text edits
 * all go through OnDataChanged, which raises DataChanged unless a model load is in progress. The
 * zoom action opens a preview popup on the main window's monitor. For a video, the file is renamed
 * to a .temp file while it plays and renamed back when the mouse leaves the popup. A multi-value
 * converter at the end turns a load range and a maximum heart rate into a heart-rate text.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using ObraNex.MAT.Models;
using Serilog;
using ObraNex.Data.ORM;

namespace ObraNex.MAT.Controls
{
    /// <summary>
    ///     Interaktionslogik für UebungControl.xaml
    /// </summary>
    public partial class UebungControl
    {
        #region Dependency properties

        /// <summary>
        /// Its change callback hides the view model's buttons when the control expands, shows them
        /// when it collapses, and raises ExpanderChanged; with no default given, it starts as
        /// false.
        /// </summary>
        public static readonly DependencyProperty ShowExpandedProperty =
            DependencyProperty.Register(nameof(ShowExpanded), typeof(bool),
                typeof(UebungControl), new PropertyMetadata(ExpandedPropertyChanged));

        /// <summary>
        /// Each new non-null value is pushed into the view model by UebungModelDataPropertyChanged,
        /// with DataChanged suppressed during that push.
        /// </summary>
        public static readonly DependencyProperty UebungModelDataProperty =
            DependencyProperty.Register(nameof(UebungModelData), typeof(UEbungModel),
                typeof(UebungControl), new PropertyMetadata(UebungModelDataPropertyChanged));

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(nameof(IsReadOnly), typeof(bool),
                typeof(UebungControl), new PropertyMetadata(false));

        public static readonly DependencyProperty ShowDetailPopupProperty =
            DependencyProperty.Register(nameof(ShowDetailPopup), typeof(bool),
                typeof(UebungControl), new PropertyMetadata(false));

        public static readonly DependencyProperty CanPauseProperty =
            DependencyProperty.Register(nameof(CanPause), typeof(bool),
                typeof(UebungControl), new PropertyMetadata(false));

        public static readonly DependencyProperty CanContinueProperty =
            DependencyProperty.Register(nameof(CanContinue), typeof(bool),
                typeof(UebungControl), new PropertyMetadata(false));

        public static readonly DependencyProperty PopupScaleProperty =
            DependencyProperty.Register(nameof(PopupScale), typeof(double),
                typeof(UebungControl), new PropertyMetadata(1.0));

        #endregion

        #region Data members

        /// <summary>
        /// This instance is the inner panel's DataContext and the target of every update in this
        /// control; the static callbacks still check it for null before use.
        /// </summary>
        public UebungControlViewModel viewModel = new UebungControlViewModel();

        #endregion

        #region Ereignisse

        #region Data Changed

        /// <summary>
        /// Bubbles, so any ancestor can handle edits from every exercise in one place; the event
        /// carries no data beyond Source, which is this control.
        /// </summary>
        public static readonly RoutedEvent DataChangedEvent = EventManager.RegisterRoutedEvent(nameof(DataChanged),
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UebungControl));

        /// <summary>
        ///     Event wird aufgerufen, wenn die Eingabedaten (Stufe, Zeit, Wiederholungen, Betriebsart) geändert wurden.
        /// </summary>
        public event RoutedEventHandler DataChanged
        {
            add => AddHandler(DataChangedEvent, value);
            remove => RemoveHandler(DataChangedEvent, value);
        }

        #endregion

        #region Delete Uebung

        /// <summary>
        /// Raised only after the user confirms the delete dialog; the parent does the actual
        /// removal.
        /// </summary>
        public static readonly RoutedEvent DeleteUebungEvent = EventManager.RegisterRoutedEvent(nameof(DeleteUebung),
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UebungControl));

        /// <summary>
        ///     Event wird aufgerufen, um diese Übung aus dem TRT zu löschen.
        /// </summary>
        public event RoutedEventHandler DeleteUebung
        {
            add => AddHandler(DeleteUebungEvent, value);
            remove => RemoveHandler(DeleteUebungEvent, value);
        }

        #endregion

        #region Copy Uebung

        public static readonly RoutedEvent CopyUebungEvent = EventManager.RegisterRoutedEvent(nameof(CopyUebung),
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UebungControl));

        /// <summary>
        ///     Event wird aufgerufen, um eine Kopie von dieser Übung zu erstellen.
        /// </summary>
        public event RoutedEventHandler CopyUebung
        {
            add => AddHandler(CopyUebungEvent, value);
            remove => RemoveHandler(CopyUebungEvent, value);
        }

        #endregion

        #region Alternativ Uebung

        public static readonly RoutedEvent AlternativUebungEvent = EventManager.RegisterRoutedEvent(nameof(AlternativUebung),
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UebungControl));

        /// <summary>
        ///     Event wird aufgerufen, um diese Übung durch eine alternative Übung zu ersetzen.
        /// </summary>
        public event RoutedEventHandler AlternativUebung
        {
            add => AddHandler(AlternativUebungEvent, value);
            remove => RemoveHandler(AlternativUebungEvent, value);
        }

        #endregion

        #region ExpanderChanged

        public static readonly RoutedEvent ExpanderChangedEvent = EventManager.RegisterRoutedEvent(nameof(ExpanderChanged),
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UebungControl));

        /// <summary>
        ///     Event wird aufgerufen, wenn der Expander des Controls aktiviert wurde.
        ///     Folglich lässt sich der Pulsbereich anzeigen.
        /// </summary>
        public event RoutedEventHandler ExpanderChanged
        {
            add => AddHandler(ExpanderChangedEvent, value);
            remove => RemoveHandler(ExpanderChangedEvent, value);
        }

        #endregion

        #region ZoomUebung

        public static readonly RoutedEvent ZoomUebungEvent = EventManager.RegisterRoutedEvent(nameof(ZoomUebung),
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UebungControl));

        /// <summary>
        ///     Event wird aufgerufen, wenn das Übungsbild bzw. Video vergrößert angezeigt werden soll.
        /// </summary>
        public event RoutedEventHandler ZoomUebung
        {
            add => AddHandler(ZoomUebungEvent, value);
            remove => RemoveHandler(ZoomUebungEvent, value);
        }

        #endregion

        #region GetInfo

        // Info-Symbol und Klick auf Bild öffnen Detailsansicht Übung

        public static readonly RoutedEvent GetInfoEvent = EventManager.RegisterRoutedEvent(nameof(GetInfo),
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UebungControl));

        // Event wird aufgerufen, wenn Infos zur Übung geöffnet werden sollen.

        public event RoutedEventHandler GetInfo
        {
            add => AddHandler(GetInfoEvent, value);
            remove => RemoveHandler(GetInfoEvent, value);
        }

        #endregion

        #endregion

        /// <summary>
        /// At construction, XAML or bindings have usually not set UebungModelData yet, so the view
        /// model starts with whatever that property holds now and gets the real model later through
        /// the property-changed callback.
        /// </summary>
        public UebungControl()
        {
            InitializeComponent();

            if (viewModel == null)
            {
                viewModel = new UebungControlViewModel();
            }

            // Subscribing here routes every view-model change through OnDataChanged, so the
            // inhibitUpdate and null-model checks apply to it too.
            viewModel.OnDataChanged += OnDataChanged;

            viewModel.UebModel = UebungModelData;

            viewModel.init();
            viewModel.updateAll();

            // Only mainPanel gets the view model, so the control's own DataContext stays inherited
            // from its parent and outside bindings on properties such as UebungModelData still
            // resolve there.
            mainPanel.DataContext = viewModel;
        }

        #region Properties

        /// <summary>
        ///     Anzeige der Expander im geöffneten Modus
        /// </summary>
        public bool ShowExpanded
        {
            get => (bool) GetValue(ShowExpandedProperty);
            set => SetValue(ShowExpandedProperty, value);
        }

        /// <summary>
        ///     Trainingsbausteinmodel
        /// </summary>
        public UEbungModel UebungModelData
        {
            get => (UEbungModel) GetValue(UebungModelDataProperty);
            set => SetValue(UebungModelDataProperty, value);
        }

        /// <summary>
        ///     Übung nur für Anzeige
        /// </summary>
        public bool IsReadOnly
        {
            get => (bool) GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        /// <summary>
        ///     Flag, ob die Detail-Videovorschau eingeblendet werden soll
        /// </summary>
        public bool ShowDetailPopup
        {
            get => (bool) GetValue(ShowDetailPopupProperty);
            set => SetValue(ShowDetailPopupProperty, value);
        }

        public bool CanPause
        {
            get => (bool) GetValue(CanPauseProperty);
            set => SetValue(CanPauseProperty, value);
        }

        public bool CanContinue
        {
            get => (bool) GetValue(CanContinueProperty);
            set => SetValue(CanContinueProperty, value);
        }

        /// <summary>
        ///     Skalierungsfaktor für die Detail-Videovorschau
        /// </summary>
        public double PopupScale
        {
            get => (double) GetValue(PopupScaleProperty);
            set => SetValue(PopupScaleProperty, value);
        }

        #endregion
        
        #region Events aus neuem Design

        #region Change-Events

        /// <summary>
        /// Static dependency-property callback; it returns quietly if the sender is not this
        /// control type or has no view model.
        /// </summary>
        private static void ExpandedPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(sender is UebungControl uebControl))
                return;

            if (uebControl.viewModel == null)
                return;

            // Acts only on a real flip of the value; expanding hides the buttons, collapsing shows
            // them, and either way the parent is told through ExpanderChanged.
            if ((bool) e.OldValue != (bool) e.NewValue)
            {
                if ((bool) e.NewValue && uebControl.viewModel != null)
                    uebControl.viewModel.HideButtons();
                else
                    uebControl.viewModel.ShowButtons();

                uebControl.OnExpanderChanged();
            }
        }

        private bool inhibitUpdate;

        /// <summary>
        /// Returns early on a null model, so clearing the property leaves the view model holding
        /// the previous exercise.
        /// </summary>
        private static void UebungModelDataPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender == null) return;

            if (!(sender is UebungControl uebungControl))
                return;

            if (uebungControl.UebungModelData == null)
                return;

            if (uebungControl.viewModel == null)
                return;

            // The shared common data is assigned before UebModel, so it is in place when the view
            // model receives the exercise and updateAll runs.
            uebungControl.viewModel.TrtCommonModel = uebungControl.UebungModelData.CommonDataModel;

            uebungControl.viewModel.UebModel = uebungControl.UebungModelData;

            // This suppresses DataChanged while a new model is being pushed into the view model,
            // so that loading data is not reported as a user edit. The flag is cleared right after
            // the update if the control is already loaded, otherwise in the Loaded handler.
            uebungControl.inhibitUpdate = true;
            uebungControl.viewModel.updateAll();
            if (uebungControl.IsLoaded)
                uebungControl.inhibitUpdate = false;
        }     
        
       /// <summary>
       /// Central gate for DataChanged: nothing is raised while a model is being loaded or when no
       /// model is bound.
       /// </summary>
       private void OnDataChanged()
        {
            if (inhibitUpdate)
                return;
            
            if (UebungModelData == null)
                return;

            var newEventArgs = new RoutedEventArgs {RoutedEvent = DataChangedEvent, Source = this};
            RaiseEvent(newEventArgs);
        }            
        
        #endregion

        #region Klick-Events
        
        private void OnDeleteUebung()
        {
            var newEventArgs = new RoutedEventArgs {RoutedEvent = DeleteUebungEvent, Source = this};
            RaiseEvent(newEventArgs);
        }   

        /// <summary>
        /// Shows a Yes/No question box; any answer other than Yes leaves the exercise untouched.
        /// </summary>
        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Strings.UebungControl_Delete_Message, Strings.UebungControl_Delete_Caption,
                    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                OnDeleteUebung();
        }
        
       
        private void OnCopyUebung()
        {
            var newEventArgs = new RoutedEventArgs {RoutedEvent = CopyUebungEvent, Source = this};
            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// Raises CopyUebung at once, with no confirmation; the parent creates the copy.
        /// </summary>
        private void CopyButton_Click(object sender, RoutedEventArgs e)
        {
            OnCopyUebung();
        }        
        
        private void OnAlternativUebung()
        {
            var newEventArgs = new RoutedEventArgs {RoutedEvent = AlternativUebungEvent, Source = this};
            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// Raises AlternativUebung so the parent can swap this exercise for another one.
        /// </summary>
        private void AlternativButton_Click(object sender, RoutedEventArgs e)
        {
            OnAlternativUebung();
        }
        
        private void OnExpanderChanged()
        {
            var newEventArgs = new RoutedEventArgs {RoutedEvent = ExpanderChangedEvent, Source = this};
            RaiseEvent(newEventArgs);
        }
        
        private void OnZoomUebung()
        {
            var newEventArgs = new RoutedEventArgs {RoutedEvent = ZoomUebungEvent, Source = this};
            RaiseEvent(newEventArgs);
        }
        
       // Info-Symbol und Klick auf Bild öffnen Detailsansicht Übung
        private void OnGetInfo()
        {
            var newEventArgs = new RoutedEventArgs { RoutedEvent = GetInfoEvent, Source = this };
            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// A mouse press on the text block opens the exercise details through the bubbling GetInfo
        /// event.
        /// </summary>
        private void TextBlock_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            OnGetInfo();
        }
        #endregion

        #region Änderungen im View

        /// <summary>
        /// Copies the range picked in the view model into the model, then refreshes the view model
        /// and the range info from the model; OnDataChanged runs even with no model but returns
        /// early in that case.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (UebungModelData != null && viewModel != null)
            {
                UebungModelData.Belastungsbereich = viewModel.SelectetBelastungsbereich;
                viewModel.updateModelToVM();
                viewModel.updateRangeInfo();
            }

            OnDataChanged();
        }





        /// <summary>
        /// Maps the slider value onto one of the template's load ranges and stores both the value
        /// and the matching range in the model.
        /// </summary>
        private void stufenSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (e == null)
                return;

            // Equal old and new values cause no write and no DataChanged.
            if (e.NewValue == e.OldValue)
                return;

            if (UebungModelData == null ||
                UebungModelData.UEbung == null ||
                UebungModelData.VorlageModel == null ||
                UebungModelData.VorlageModel.BelastungsbereichList == null)
                return;

            // With fewer than two ranges the handler returns before storing the value, so
            // WertEinheit2 stays unchanged.
            if (UebungModelData.VorlageModel.BelastungsbereichList.Count < 2)
                return;

            var newValue = e.NewValue;

            // Clamps the value into 0.6 to 3.9; for example, a slider value of 4.2 is stored as
            // 3.9.
            if (newValue < 0.6)
                newValue = 0.6;

            if (newValue > 3.9)
                newValue = 3.9;

            UebungModelData.UEbung.WertEinheit2 = newValue;

            var i = 0;
            var break1 = false;

            // Takes the first range whose inclusive Min..Max holds the value. With ranges 0.6–1.5
            // and 1.5–2.5, the value 1.5 lands in the first range because it is checked first.
            while (i < UebungModelData.VorlageModel.BelastungsbereichList.Count && !break1)
            {
                if (newValue >= UebungModelData.VorlageModel.BelastungsbereichList[i].WertEinheit2Min && 
                    newValue <= UebungModelData.VorlageModel.BelastungsbereichList[i].WertEinheit2Max)
                {
                    break1 = true;
                    UebungModelData.Belastungsbereich = UebungModelData.VorlageModel.BelastungsbereichList[i];
                }

                i++;
            }

            // If the value falls in a gap between ranges or outside all of them, the last range in
            // the list is used.
            if (!break1)
            {
                UebungModelData.Belastungsbereich = UebungModelData.VorlageModel.BelastungsbereichList.Last();
            }

            // The view model is refreshed from the changed model before DataChanged is raised, so
            // handlers see the values that are on screen.
            if (viewModel != null)
            {
                viewModel.updateModelToVM();
                viewModel.updateRangeInfo();
            }

            OnDataChanged();
        }






        /// <summary>
        /// Every keystroke raises DataChanged; text set while a model is loading is suppressed by
        /// inhibitUpdate.
        /// </summary>
        private void Edit_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (viewModel == null)
                return;

            OnDataChanged();
        }
        /// <summary>
        /// Selecting the whole text on focus lets typing replace the old value instead of adding to
        /// it.
        /// </summary>
        private void WertEinheit_GotFocus(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;

            if (textBox == null)
                return;

            textBox.SelectAll();
        }
        /// <summary>
        /// Losing focus raises DataChanged again, so the parent also hears about edits that did not
        /// come through TextChanged.
        /// </summary>
        private void Text_LostFocus(object sender, RoutedEventArgs e)
        {
            OnDataChanged();
        }

        #endregion

        #region Vorschau-Popup

        /// <summary>
        /// Clears the flag that UebungModelDataPropertyChanged left set when the model arrived
        /// before the control was loaded.
        /// </summary>
        private void uebControl_Loaded(object sender, RoutedEventArgs e)
        {
            inhibitUpdate = false;
        }

        /// <summary>
        /// Builds the path of the template's media file: the video directory combined with the
        /// upper-cased VorlageID string, without an extension.
        /// </summary>
        private string GetDataPath()
        {
            return Path.Combine(App.GlobalModel.GetVideoPath(), UebungModelData.VorlageID.ToString().ToUpper());
        }

        /// <summary>
        /// Opens the detail preview. For a video, the file is renamed to .temp unless a .temp file
        /// already exists, and move errors are ignored. The player source is then set to the .temp
        /// path.
        /// </summary>
        private void ZoomButton_Click(object sender, RoutedEventArgs e)
        {
            var isVideo = UebungModelData.VorlageModel.Vorlage.IsVideo;

            if (isVideo)
            {
                var dataPath = Path.ChangeExtension(GetDataPath(), ".temp");
                if (!File.Exists(dataPath))
                {
                    try
                    {
                        File.Move(GetDataPath(), dataPath);
                    }
                    catch
                    {
                        // ignored
                    }
                }

                _mediaElement.Source = new Uri(dataPath);
            }

            // Popup soll auf Monitor platziert werden, auf dem sich das Hauptfenster befindet!
            var mainWindow = App.GlobalModel.MainWindow ?? Application.Current.MainWindow;
            if (mainWindow == null)
            {
                var enumerator = Application.Current.Windows.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    mainWindow = (Window)enumerator.Current;
                    break;
                }
            }

            if (mainWindow == null)
            {
                Log.Warning("Fehler beim Ermitteln des Hauptfensters");
            }
            else
            {
                // The WinForms Screen lookup finds the monitor that holds the main window from its
                // native handle.
                var scr = System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(mainWindow).Handle);
                var rawLocation = new Point(scr.Bounds.Left, scr.Bounds.Top);
                // Screen bounds are in device pixels, while Popup offsets are in
                // device-independent units. The monitor's top-left corner and size are passed
                // through this transform.
                var transformFromDevice = PresentationSource.FromVisual(mainWindow).CompositionTarget.TransformFromDevice;

                Point screenLocation = transformFromDevice.Transform(rawLocation);

                Vector monitorSize = transformFromDevice.Transform(new Vector(scr.Bounds.Width, scr.Bounds.Height));
                var monitorHeight = monitorSize.Y;
                var monitorWidth = monitorSize.X;

                // Scales the content so its width is a quarter of the monitor width. Example: a
                // monitor 1920×1080 units wide and high with content 480×270 gives scale 1.0,
                // horizontal offset left+960 and vertical offset top+540−135 = top+405.
                PopupScale = (monitorWidth/4.0) / _popupContent.Width;
                var contentHeight = _popupContent.Height * PopupScale;

                // The popup's left edge sits at the horizontal middle of the monitor, and it is
                // centred vertically using the scaled height.
                _popup.HorizontalOffset = screenLocation.X + monitorWidth/2;
                _popup.VerticalOffset = screenLocation.Y + (monitorHeight/2) - contentHeight/2;
            }

            // Set after the offsets are computed; for images this is the only step, and CanPause
            // stays unchanged.
            ShowDetailPopup = true;

            if (isVideo)
            {
                _mediaElement.Play();
                CanPause = true;
            }

            // Marks the routed event as handled so ancestors do not process it again; this also
            // applies when the call comes from the double-click handler.
            e.Handled = true;
        }

        /// <summary>
        /// Closes the player before renaming the .temp file back, so the player no longer uses it
        /// during the move; move errors are ignored.
        /// </summary>
        private void OnDetailPopupMouseLeave(object sender, MouseEventArgs e)
        {
            var isVideo = UebungModelData.VorlageModel.Vorlage.IsVideo;

            if (isVideo)
                _mediaElement.Close();

            ShowDetailPopup = false;

            if (isVideo)
            {
                var dataPath = Path.ChangeExtension(GetDataPath(), ".temp");
                try
                {
                    File.Move(dataPath, GetDataPath());
                }
                catch
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Rewinds and restarts the video so the preview loops for as long as the popup stays open.
        /// </summary>
        private void OnDetailPopupMediaEnded(object sender, RoutedEventArgs e)
        {
            // Wiederhole die Videovorschau
            _mediaElement.Position = TimeSpan.Zero;
            _mediaElement.Play();
        }

        /// <summary>
        /// Swaps the two flags so that only one of pause and continue is offered at a time.
        /// </summary>
        private void OnPause(object sender, RoutedEventArgs e)
        {
            _mediaElement.Pause();

            CanPause = false;
            CanContinue = true;
        }

        /// <summary>
        /// Reverse of OnPause: resumes playback and offers pause again.
        /// </summary>
        private void OnContinue(object sender, RoutedEventArgs e)
        {
            _mediaElement.Play();

            CanContinue = false;
            CanPause = true;
        }

        /// <summary>
        /// A double-click opens the same preview as the zoom button, except in read-only mode,
        /// where the click is left unhandled.
        /// </summary>
        private void UebungControl_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                if (!IsReadOnly)
                {
                    e.Handled = true;
                    ZoomButton_Click(sender, e);
                }
            }
        }

        #endregion

        #endregion

    }

    #region Multibindung Funktionen

    /// <summary>
    ///     Konverter zum Ermitteln des Pulsbereichs aus Belastungsbereich und maximale Puls.
    /// </summary>
    public class Pulsbereichberechnung : IMultiValueConverter
    {
        public Pulsbereichberechnung()
        {
        }

        /// <summary>
        /// Expects exactly two values: a Belastungsbereich and a boxed int maximum heart rate. Its
        /// numeric min and max are percentages of that rate. Example: 60 and 70 with a rate of 180
        /// give 108 and 126.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values != null)
            {
                if (values.Length == 2)
                {
                    if (values[0] is Belastungsbereich br)
                    {
                        if (values[1] is int hr)
                        {
                            // A rate of 0, a value of another numeric type, or any other input
                            // shape falls through to the no-heart-rate text.
                            if (hr != 0)
                            {
                                // Es liegt ein Maximalpuls vor, damit kann die Pulsbereichsberechnung vorgenommen werden.

                                var minPulsbereich = br.ZusatzEingabeNumMin * hr / 100.0;
                                var maxPulsbereich = br.ZusatzEingabeNumMax * hr / 100.0;
                                return string.Format(Strings.UebungControl_HeartRate, minPulsbereich, maxPulsbereich);
                            }
                        }
                    }
                }
            }

            return Strings.UebungControl_NoHeartRate;
        }

        /// <summary>
        /// Only the one-way direction is supported; any attempt to convert back throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException();
        }
    }

    #endregion

}
