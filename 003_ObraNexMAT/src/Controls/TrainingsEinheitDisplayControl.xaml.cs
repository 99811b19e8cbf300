/*
 * Provides a WPF user control that shows one training unit and hands its state to a
 * TrainingsEinheitDisplayViewModel, which is the DataContext of mainGrid. Dependency properties
 * set by the host forward their new values into that view model through change callbacks. A new
 * TrainingEinheitModel makes the callback re-run init, copy the related data and call updateAll.
 * User actions on the control do not change data here; they raise bubbling routed events so that
 * an ancestor can add, remove, edit, clone or zoom the unit. Zoom state lives in the view model,
 * and the control recomputes MaxFlowWidth from mainGrid's actual width before toggling it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ObraNex.MAT.Kalender;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Controls
{
    /// <summary>
    /// Interaction logic for TrainingsEinheitDisplayControl.xaml
    /// </summary>
    public partial class TrainingsEinheitDisplayControl
    {
        /// <summary>
        /// The single view model for this control, created with the instance; every property
        /// callback below writes into this object rather than replacing it.
        /// </summary>
        private TrainingsEinheitDisplayViewModel viewModel = new TrainingsEinheitDisplayViewModel();

        public TrainingsEinheitDisplayControl()
        {
            // InitializeComponent runs first so that mainGrid exists before it receives its
            // DataContext.
            InitializeComponent();
            if (viewModel == null)
            {
                viewModel = new TrainingsEinheitDisplayViewModel();
            }
            // init runs before the back-reference and the DataContext are set, so the bindings in
            // mainGrid first see an initialized view model.
            viewModel.init();
            // Gives the view model a reference back to this control.
            viewModel.DisplaControl = this;
            // The DataContext is set on mainGrid rather than on the control itself, so bindings
            // the host places on this control still resolve against the host's own DataContext.
            mainGrid.DataContext = viewModel;
        }

        /// <summary>
        /// Defaults to false and has no change callback, so the view model is not told when this
        /// value changes.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
            nameof(IsReadOnly), typeof(bool), typeof(TrainingsEinheitDisplayControl),
            new PropertyMetadata(
                false));
        public bool IsReadOnly
        {
            get => (bool) GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }
        /// <summary>
        /// Defaults to true and, like the other Can* flags, is stored only on the control with no
        /// callback into the view model.
        /// </summary>
        public static readonly DependencyProperty CanZoomProperty = DependencyProperty.Register(
            nameof(CanZoom), typeof(bool), typeof(TrainingsEinheitDisplayControl),
            new PropertyMetadata(
                true));

        public bool CanZoom
        {
            get => (bool) GetValue(CanZoomProperty);
            set => SetValue(CanZoomProperty, value);
        }

        public static readonly DependencyProperty CanDeleteProperty = DependencyProperty.Register(
            nameof(CanDelete), typeof(bool), typeof(TrainingsEinheitDisplayControl),
            new PropertyMetadata(
                true));

        public bool CanDelete
        {
            get => (bool) GetValue(CanDeleteProperty);
            set => SetValue(CanDeleteProperty, value);
        }

        public static readonly DependencyProperty CanAddProperty = DependencyProperty.Register(
            nameof(CanAdd), typeof(bool), typeof(TrainingsEinheitDisplayControl),
            new PropertyMetadata(
                true));

        public bool CanAdd
        {
            get => (bool) GetValue(CanAddProperty);
            set => SetValue(CanAddProperty, value);
        }

        /// <summary>
        /// Defaults to false and has no change callback.
        /// </summary>
        public static readonly DependencyProperty IsGruppenTEProperty = DependencyProperty.Register(
            nameof(IsGruppenTE), typeof(bool), typeof(TrainingsEinheitDisplayControl),
            new PropertyMetadata(
                false));

        public bool IsGruppenTE
        {
            get => (bool)GetValue(IsGruppenTEProperty);
            set => SetValue(IsGruppenTEProperty, value);
        }

        /// <summary>
        /// Defaults to false; unlike the flags above, it registers a callback that copies each new
        /// value into the view model.
        /// </summary>
        public static readonly DependencyProperty IsSystemEditorProperty = DependencyProperty.Register(
            nameof(IsSystemEditor), typeof(bool), typeof(TrainingsEinheitDisplayControl),
            new PropertyMetadata(
                false,
                new PropertyChangedCallback(IsSystemEditorChanged)));

        private static void IsSystemEditorChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var control = dependencyObject as TrainingsEinheitDisplayControl;
            if (control != null)
            {
                // The value is taken from the event arguments, which hold the value just set, so
                // the view model matches the property after every change.
                control.viewModel.IsSystemEditor = (bool)dependencyPropertyChangedEventArgs.NewValue;
            }
        }

        public bool IsSystemEditor
        {
            get => (bool) GetValue(IsSystemEditorProperty);
            set => SetValue(IsSystemEditorProperty, value);
        }

        /// <summary>
        /// Declared with the base TerminEintrag type, although the callback only passes on the
        /// training subtype.
        /// </summary>
        public static readonly DependencyProperty TerminEintragProperty = DependencyProperty.Register(
            nameof(TerminEintrag), typeof(TerminEintrag), typeof(TrainingsEinheitDisplayControl),
            new PropertyMetadata(
                default(TerminEintrag), PropertyChangedCallback));

        static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var control = dependencyObject as TrainingsEinheitDisplayControl;
            if (control != null)
            {
                // The as-cast means a TerminEintrag that is not a TerminEintragTraining reaches
                // the view model as null, as does clearing the property.
                control.viewModel.TerminEintrag = dependencyPropertyChangedEventArgs.NewValue as TerminEintragTraining;
            }
        }

        public TerminEintrag TerminEintrag
        {
            get => (TerminEintrag) GetValue(TerminEintragProperty);
            set => SetValue(TerminEintragProperty, value);
        }

        public static readonly DependencyProperty TrainingEinheitModelProperty = DependencyProperty.Register(
            nameof(TrainingEinheitModel), typeof(TrainingEinheitModel), typeof(TrainingsEinheitDisplayControl),
            new PropertyMetadata(default(TrainingEinheitModel), TrainingEinheitModelPropertyChanged));


        public TrainingEinheitModel TrainingEinheitModel
        {
            get => (TrainingEinheitModel) GetValue(TrainingEinheitModelProperty);
            set => SetValue(TrainingEinheitModelProperty, value);
        }


        /// <summary>
        /// Rebuilds the view model's state for a new training unit: init, then the model, the save
        /// flag, the common data and factory taken from the model, and finally updateAll so the
        /// display is refreshed from the assembled state.
        /// </summary>
        private static void TrainingEinheitModelPropertyChanged(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            var control = sender as TrainingsEinheitDisplayControl;
            if(control == null) { return; }

            // If the view model field is null, a new view model is created and bound, and the
            // method returns before the model is assigned to it.
            if (control.viewModel == null)
            {
                control.viewModel = new TrainingsEinheitDisplayViewModel();
                control.mainGrid.DataContext = control.viewModel;
                return;
            }

            control.viewModel.init();
            control.viewModel.TEModel = control.TrainingEinheitModel;
            // The save flag is copied here as well as in its own callback, so the view model gets
            // the current value whichever of the two properties the host sets first.
            control.viewModel.SupressUpdateToDB = control.SupressUpdateToDB;
            // CommonDataModel and MFactory are only read from a non-null model; with a null model
            // the view model keeps whatever these two held after init.
            if (control.TrainingEinheitModel != null)
            {
                control.viewModel.TrtCommonModel = control.TrainingEinheitModel.CommonDataModel;
                control.viewModel.Factory = control.TrainingEinheitModel.MFactory;
            }

            control.viewModel.updateAll();
        }

        /// <summary>
        /// Defaults to 0; each change is pushed into the view model, followed by updateMode.
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register(
            nameof(Mode), typeof(int), typeof(TrainingsEinheitDisplayControl),
            new PropertyMetadata(
                default(int), ModePropertyChanged));

        public int Mode
        {
            get => (int) GetValue(ModeProperty);
            set => SetValue(ModeProperty, value);
        }

        private static void ModePropertyChanged(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            var control = sender as TrainingsEinheitDisplayControl;
            if (control == null) { return; }

            if (control.viewModel != null)
            {
                // The mode is assigned before updateMode is called so that updateMode works with
                // the new value.
                control.viewModel.Mode = control.Mode;
                control.viewModel.updateMode();
            }

        }



        /// <summary>
        /// Defaults to false; the callback keeps the view model's flag equal to this property.
        /// </summary>
        public static readonly DependencyProperty SupressUpdateToDBProperty = DependencyProperty.Register(
            nameof(SupressUpdateToDB), typeof(bool), typeof(TrainingsEinheitDisplayControl),
            new PropertyMetadata(
                default(bool), SupressUpdateToDBPropertyChanged));

        

        public bool SupressUpdateToDB
        {
            get => (bool) GetValue(SupressUpdateToDBProperty);
            set => SetValue(SupressUpdateToDBProperty, value);
        }

        private static void SupressUpdateToDBPropertyChanged(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            var control = sender as TrainingsEinheitDisplayControl;
            if (control == null) { return; }

            if (control.viewModel != null)
            {
                control.viewModel.SupressUpdateToDB = control.SupressUpdateToDB;
            }
        }

        /// <summary>
        /// Defaults to false; setting it to true also arranges for the flow width to be measured
        /// once the grid has loaded.
        /// </summary>
        public static readonly DependencyProperty StartExpandedProperty = DependencyProperty.Register(
            nameof(StartExpanded), typeof(bool), typeof(TrainingsEinheitDisplayControl),
            new PropertyMetadata(
                default(bool), StartExpandedPropertyChanged));

        

        public bool StartExpanded
        {
            get => (bool) GetValue(StartExpandedProperty);
            set => SetValue(StartExpandedProperty, value);
        }

        /// <summary>
        /// Copies the expanded state into the view model; when it becomes true, MaxFlowWidth is
        /// first set to double.MaxValue and then replaced by mainGrid's ActualWidth on the first
        /// Loaded event.
        /// </summary>
        private static void StartExpandedPropertyChanged(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            var uc = sender as TrainingsEinheitDisplayControl;
            if (uc == null) { return; }

            if (uc.viewModel != null)
            {
                uc.viewModel.Expanded = uc.StartExpanded;
                if (uc.StartExpanded)
                {
                    // The handler variable is declared as null first so the lambda can refer to
                    // itself and unsubscribe.
                    RoutedEventHandler onLoaded = null;
                    onLoaded = (o, args) =>
                    {
                        // ActualWidth is only meaningful after layout, which is why the
                        // measurement waits for Loaded instead of being taken in the callback.
                        uc.viewModel.MaxFlowWidth = uc.mainGrid.ActualWidth;
                        uc.mainGrid.Loaded -= onLoaded; //remove calculation after first loaded event.
                    };
                    uc.mainGrid.Loaded += onLoaded;

                    // This runs right after the handler is attached, so until Loaded fires the
                    // view model has no width limit.
                    uc.viewModel.MaxFlowWidth = double.MaxValue;
                }
            }
        }

        /// <summary>
        /// Gets or sets the SelectedUebung
        /// </summary>
        public static readonly DependencyProperty SelectedUebungProperty = DependencyProperty.Register(
        "SelectedUebung", 
        typeof(UebungModelRow), 
        typeof(TrainingsEinheitDisplayControl),
        new FrameworkPropertyMetadata()
        {
            BindsTwoWayByDefault = true,
            DefaultUpdateSourceTrigger = UpdateSourceTrigger.Explicit
        });

        /// <summary>
        /// Binds two-way by default, but with UpdateSourceTrigger.Explicit a bound source only
        /// receives a new value when UpdateSource is called on the binding expression.
        /// </summary>
        public UebungModelRow SelectedUebung
        {
            get => (UebungModelRow) GetValue(SelectedUebungProperty);
            set => SetValue(SelectedUebungProperty, value);
        }


        //Declare Events 
        //Dataset changed
        public static readonly RoutedEvent DataChangedEvent =
            EventManager.RegisterRoutedEvent("DataChanged", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(TrainingsEinheitDisplayControl));

        /// <summary>
        /// Like every routed event in this control it bubbles, so any ancestor can handle it with a
        /// class or instance handler.
        /// </summary>
        public event RoutedEventHandler DataChanged
        {
            add => AddHandler(DataChangedEvent, value);
            remove => RemoveHandler(DataChangedEvent, value);
        }

        /// <summary>
        /// Public so that code outside the control, such as the view model through its
        /// back-reference, can raise the event; the arguments carry no payload beyond the source.
        /// </summary>
        public void OnDataChanged()
        {
            var Args = new RoutedEventArgs
            {
                RoutedEvent = DataChangedEvent,
                Source = this
            };

            RaiseEvent(Args);
        }

        //RemoveTEFromTermin

        public static readonly RoutedEvent RemoveTEFromTerminEvent =
            EventManager.RegisterRoutedEvent("RemoveTEFromTermin", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(TrainingsEinheitDisplayControl));

        public event RoutedEventHandler RemoveTEFromTermin
        {
            add => AddHandler(RemoveTEFromTerminEvent, value);
            remove => RemoveHandler(RemoveTEFromTerminEvent, value);
        }

        private void OnRemoveTEFromTermin()
        {
            var Args = new RoutedEventArgs
            {
                RoutedEvent = RemoveTEFromTerminEvent,
                Source = this
            };

            RaiseEvent(Args);
        }

        /// <summary>
        /// Asks the user with a Yes/No message box; only Yes raises RemoveTEFromTermin, and No or
        /// closing the box does nothing.
        /// </summary>
        private void RemoveTEFromTermin_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Strings.TrainingsEinheitDisplayControl_DeleteTrainingseinheit_Message, Strings.TrainingsEinheitDisplayControl_DeleteTrainingseinheit_Caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                OnRemoveTEFromTermin();
            }
        }


        //RemoveTEVorlage
        public static readonly RoutedEvent RemoveVorlageEvent =
            EventManager.RegisterRoutedEvent("RemoveVorlage", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(TrainingsEinheitDisplayControl));

        public event RoutedEventHandler RemoveVorlage
        {
            add => AddHandler(RemoveVorlageEvent, value);
            remove => RemoveHandler(RemoveVorlageEvent, value);
        }

        private void OnRemoveVorlage()
        {
            var Args = new RoutedEventArgs
            {
                RoutedEvent = RemoveVorlageEvent,
                Source = this
            };

            RaiseEvent(Args);
        }

        /// <summary>
        /// Same confirmation pattern as removing from a Termin: the RemoveVorlage event is raised
        /// only when the user answers Yes.
        /// </summary>
        private void RemoveVorlage_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Strings.TrainingsEinheitDisplayControl_DeleteVorlage_Message, Strings.TrainingsEinheitDisplayControl_DeleteVorlage_Caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                OnRemoveVorlage();
            }
        }

        //Edit_Vorlage
        public static readonly RoutedEvent EditVorlageEvent =
            EventManager.RegisterRoutedEvent("EditVorlage", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(TrainingsEinheitDisplayControl));

        public event RoutedEventHandler EditVorlage
        {
            add => AddHandler(EditVorlageEvent, value);
            remove => RemoveHandler(EditVorlageEvent, value);
        }

        private void OnEditVorlage()
        {
            var Args = new RoutedEventArgs
            {
                RoutedEvent = EditVorlageEvent,
                Source = this
            };

            RaiseEvent(Args);
        }

        /// <summary>
        /// Raises EditVorlage straight away without confirmation; the handling ancestor decides
        /// what editing means.
        /// </summary>
        private void EditVorlage_Click(object sender, RoutedEventArgs e)
        {
            OnEditVorlage();

        }

        //Clone Vorlage
        public static readonly RoutedEvent CloneVorlageEvent =
            EventManager.RegisterRoutedEvent("CloneVorlage", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(TrainingsEinheitDisplayControl));

        public event RoutedEventHandler CloneVorlage
        {
            add => AddHandler(CloneVorlageEvent, value);
            remove => RemoveHandler(CloneVorlageEvent, value);
        }

        private void OnCloneVorlage()
        {
            var Args = new RoutedEventArgs
            {
                RoutedEvent = CloneVorlageEvent,
                Source = this
            };

            RaiseEvent(Args);
        }

        /// <summary>
        /// Raises CloneVorlage without confirmation.
        /// </summary>
        private void CloneVorlage_Click(object sender, RoutedEventArgs e)
        {
            OnCloneVorlage();
        }


        //AddTEToTermin

        public static readonly RoutedEvent AddTEToTerminEvent =
            EventManager.RegisterRoutedEvent("AddTEToTermin", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(TrainingsEinheitDisplayControl));

        public event RoutedEventHandler AddTEToTermin
        {
            add => AddHandler(AddTEToTerminEvent, value);
            remove => RemoveHandler(AddTEToTerminEvent, value);
        }

        private void OnAddTEToTermin()
        {
            var Args = new RoutedEventArgs
            {
                RoutedEvent = AddTEToTerminEvent,
                Source = this
            };

            RaiseEvent(Args);
        }

        /// <summary>
        /// Raises AddTEToTermin without confirmation.
        /// </summary>
        private void AddTEToTerminn_Click(object sender, RoutedEventArgs e)
        {
            OnAddTEToTermin();
        }



        //AddUebungToTE

        public static readonly RoutedEvent AddUebungToTEEvent =
            EventManager.RegisterRoutedEvent("AddUebungToTE", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(TrainingsEinheitDisplayControl));

        public event RoutedEventHandler AddUebungToTE
        {
            add => AddHandler(AddUebungToTEEvent, value);
            remove => RemoveHandler(AddUebungToTEEvent, value);
        }

        private void OnAddUebungToTE()
        {
            var Args = new RoutedEventArgs
            {
                RoutedEvent = AddUebungToTEEvent,
                Source = this
            };

            RaiseEvent(Args);
        }

        /// <summary>
        /// Raises AddUebungToTE without confirmation.
        /// </summary>
        private void AddUebungToTE_Click(object sender, RoutedEventArgs e)
        {
            OnAddUebungToTE();
        }


        //DateChanged
        public static readonly RoutedEvent DateChangedEvent =
            EventManager.RegisterRoutedEvent("DateChanged", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(TrainingsEinheitDisplayControl));

        public event RoutedEventHandler DateChanged
        {
            add => AddHandler(DateChangedEvent, value);
            remove => RemoveHandler(DateChangedEvent, value);
        }

        /// <summary>
        /// Raises DateChanged with plain arguments that carry only the source.
        /// </summary>
        private void OnDateChanged()
        {
            var Args = new RoutedEventArgs
            {
                RoutedEvent = DateChangedEvent,
                Source = this
            };

            RaiseEvent(Args);
        }


        //Zoomchanged
        public static readonly RoutedEvent ZoomChangedEvent =
            EventManager.RegisterRoutedEvent("ZoomChanged", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(TrainingsEinheitDisplayControl));

        public event RoutedEventHandler ZoomChanged
        {
            add => AddHandler(ZoomChangedEvent, value);
            remove => RemoveHandler(ZoomChangedEvent, value);
        }

        /// <summary>
        /// Sends the zoom state after it has changed: Expanded, the unit's TEID and the
        /// TerminEintrag from the view model, or false, Guid.Empty and null when there is no view
        /// model.
        /// </summary>
        private void OnZoomChanged()
        {
            // This reads viewModel.TEModel.TEID, so TEModel must be set whenever a view model
            // exists and this method runs.
            var Args = viewModel != null ? new RoutedZoomEventArg(viewModel.Expanded, viewModel.TEModel.TEID, viewModel.TerminEintrag)
                                         : new RoutedZoomEventArg(false, Guid.Empty, null);

            Args.RoutedEvent = ZoomChangedEvent;
            Args.Source = this;

            RaiseEvent(Args);
        }


        //Selected Uebung
        public static readonly RoutedEvent SelectedUebungChangedEvent =
            EventManager.RegisterRoutedEvent("SelectedUebungChanged", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(TrainingsEinheitDisplayControl));

        public event RoutedEventHandler SelectedUebungChanged
        {
            add => AddHandler(SelectedUebungChangedEvent, value);
            remove => RemoveHandler(SelectedUebungChangedEvent, value);
        }


        /// <summary>
        /// Publishes the model behind the selected row, or null when no row is selected, so
        /// handlers do not need to know the UebungModelRow type.
        /// </summary>
        public void OnSelectedUebungChanged()
        {
            var Args = SelectedUebung != null ? new RoutedSelectedUebungEventArgs(SelectedUebung.UebungModel)
                                              : new RoutedSelectedUebungEventArgs(null);

            Args.RoutedEvent = SelectedUebungChangedEvent;
            Args.Source = this;

            RaiseEvent(Args);
        }


        // UebungInfo changed

        public static readonly RoutedEvent UebungSelectedEvent =
            EventManager.RegisterRoutedEvent("UebungSelected", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(TrainingsEinheitDisplayControl));


        public event RoutedEventHandler UebungSelected
        {
            add => AddHandler(UebungSelectedEvent, value);
            remove => RemoveHandler(UebungSelectedEvent, value);
        }


        /// <summary>
        /// Backing field for InfoUebung; OnUebungSelectedEvent reads it directly.
        /// </summary>
        private UEbungModel _infoUebung;

        /// <summary>
        /// Sends whatever InfoUebung currently holds, which may be null, so callers assign
        /// InfoUebung before raising this event.
        /// </summary>
        public void OnUebungSelectedEvent()
        {
            var Args = new RoutedSelectedUebungEventArgs(_infoUebung);

            Args.RoutedEvent = UebungSelectedEvent;
            Args.Source = this;

            RaiseEvent(Args);

        }


        /// <summary>
        /// Plain get and set over _infoUebung with no change notification; setting it does not
        /// raise UebungSelected.
        /// </summary>
        public UEbungModel InfoUebung {
            set => _infoUebung = value;
            get => _infoUebung;
        }

        //AthleTrainingmainModel changed

        public static readonly DependencyProperty AthletTrainingMainModelProperty = DependencyProperty.Register(
            "AthletTrainingMainModel", typeof(AthletTrainingMainModel), typeof(TrainingsEinheitDisplayControl), new PropertyMetadata(default(AthletTrainingMainModel),AthletTrainingMainModelChanged));

        /// <summary>
        /// Passes every new value, including null, to the view model's AthletTrainingMainModel; the
        /// cast matches the type registered for the property.
        /// </summary>
        private static void AthletTrainingMainModelChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var control = dependencyObject as TrainingsEinheitDisplayControl;
            if (control != null)
            {
                control.viewModel.AthletTrainingMainModel = (AthletTrainingMainModel)dependencyPropertyChangedEventArgs.NewValue;
            }
        }

        public AthletTrainingMainModel AthletTrainingMainModel
        {
            get => (AthletTrainingMainModel)GetValue(AthletTrainingMainModelProperty);
            set => SetValue(AthletTrainingMainModelProperty, value);
        }


        /// <summary>
        /// Defaults to false and has no callback; it is only read when the user toggles zoom.
        /// </summary>
        public static readonly DependencyProperty MultiRowProperty = DependencyProperty.Register(
            "MultiRow",
            typeof(bool),
            typeof(TrainingsEinheitDisplayControl),
            new PropertyMetadata(default(bool)));

        public bool MultiRow
        {
            get => (bool) GetValue(MultiRowProperty);
            set => SetValue(MultiRowProperty, value);
        }

        /// <summary>
        /// Toggles the expanded state when the expand control is visible, adjusting MaxFlowWidth
        /// first, then announces the new state through ZoomChanged.
        /// </summary>
        private void ZoomButton_Click(object sender, RoutedEventArgs e)
        {
            if (viewModel != null)
            {
                // When the expand control is not visible, the click is ignored completely and no
                // ZoomChanged event is raised.
                if (viewModel.ExpandVisibiltiy != Visibility.Visible)
                {
                    return;
                }


                // The width is chosen from the state before the toggle: a collapsed unit is
                // limited to the grid's current width as it expands.
                if (!viewModel.Expanded)
                {
                    viewModel.MaxFlowWidth = mainGrid.ActualWidth;   
                }
                else
                {
                    // When collapsing, a multi-row layout keeps the grid width, while a single row
                    // gets double.MaxValue so its content can lay out in one line without a width
                    // limit.
                    viewModel.MaxFlowWidth = MultiRow ? mainGrid.ActualWidth : Double.MaxValue;
                }
                // The toggle happens after the width is set, so the view model already holds the
                // width that belongs to the new state.
                viewModel.Expanded = !viewModel.Expanded;
            }

            // Raised outside the null check, so it fires even without a view model; OnZoomChanged
            // then sends the default arguments.
            OnZoomChanged();
        }

        /// <summary>
        /// Any mouse-up on the element wired to this handler raises DataChanged, with no check on
        /// whether data actually changed.
        /// </summary>
        private void UIElement_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            OnDataChanged();
        }

        private void TrainingsEinheitDisplayControl_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A double click counts as a zoom click; marking it handled stops the second click
            // from also reaching handlers further up the tree.
            if (e.ClickCount == 2)
            {
                e.Handled = true;
                ZoomButton_Click(sender, e);
            }
        }

        //GruppenTEBearbeiten

        public static readonly RoutedEvent GruppenTEBearbeitenEvent =
            EventManager.RegisterRoutedEvent("GruppenTEBearbeiten", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(TrainingsEinheitDisplayControl));


        public event RoutedEventHandler GruppenTEBearbeiten
        {
            add => AddHandler(GruppenTEBearbeitenEvent, value);
            remove => RemoveHandler(GruppenTEBearbeitenEvent, value);
        }


        /// <summary>
        /// Raises GruppenTEBearbeiten directly with this control as the source and without
        /// confirmation, through the constructor overload instead of the helper methods the other
        /// events use.
        /// </summary>
        private void GruppenTEBearbeiten_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(TrainingsEinheitDisplayControl.GruppenTEBearbeitenEvent, this));
        }
    }
}
