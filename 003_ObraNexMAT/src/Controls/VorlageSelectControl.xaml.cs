/*
 * Hosts a template picker whose root grid is bound to a VorlageSelectViewModel created together
 * with the control. The view model receives CommonDataModel and DefaultKategorie and is
 * initialised in the constructor and again each time CommonDataModel changes, while a
 * DefaultKategorie change only passes the new category on. When a child VorlageControl bubbles
 * AddVorlage, its template is stored in SelectetdVorlage before this control raises its own
 * AddVorlage, so handlers can read the choice. FilterDone from the filter control is forwarded as
 * this control's FilterDone.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ObraNex.MAT.Models;
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Controls
{
    /// <summary>
    /// Interaktionslogik für VorlageSelectControl.xaml
    /// </summary>
    public partial class VorlageSelectControl : UserControl
    {
        /// <summary>
        /// There is one view model per control instance; the static property callbacks reach it
        /// through the sender.
        /// </summary>
        private VorlageSelectViewModel viewModel = new VorlageSelectViewModel();

        public VorlageSelectControl()
        {
            InitializeComponent();

            if (viewModel == null)
            {
                viewModel = new VorlageSelectViewModel();
            }

            // At this point both properties still hold their defaults, null and Guid.Empty, so the
            // first init runs without a common model; the change callbacks hand over the real
            // values once they are set.
            viewModel.TrtCommonModel = CommonDataModel;
            viewModel.DefaultKategorie = DefaultKategorie;
            viewModel.init();

            // Only the root grid gets the view model, so the control's own DataContext stays
            // inherited from its parent and outside bindings to its properties resolve against the
            // host.
            this.rootGrid.DataContext = viewModel;
        }

        public static readonly DependencyProperty CommonDataModelProperty = DependencyProperty.Register(
            "CommonDataModel",
            typeof(TrainingCommonDataModel),
            typeof(VorlageSelectControl),
            new FrameworkPropertyMetadata(CommonDataModelPropertyChanged)
            {
                DefaultUpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
            });

        public TrainingCommonDataModel CommonDataModel
        {
            // ReSharper disable once BadExpressionBracesLineBreaks
            get { return (TrainingCommonDataModel)GetValue(CommonDataModelProperty); }
            set
            {
                SetValue(CommonDataModelProperty, value);
            }
        }

        private static void CommonDataModelPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(sender is VorlageSelectControl vc)) return;

            // Re-reads DefaultKategorie as well, so the view model has both current values before
            // init runs again.
            vc.viewModel.TrtCommonModel = vc.CommonDataModel;
            vc.viewModel.DefaultKategorie = vc.DefaultKategorie;
            vc.viewModel.init();
        }

        /// <summary>
        /// Written by VorlageControl_AddVorlage: the template whose add button was pressed, or null
        /// when the sender carries no template.
        /// </summary>
        public static readonly DependencyProperty SelectetdVorlageProperty = DependencyProperty.Register(
            "SelectetdVorlage",
            typeof(UEbungsVorlageModel),
            typeof(VorlageSelectControl),
            new PropertyMetadata(SelectetdVorlagePropertyChanged));

        public UEbungsVorlageModel SelectetdVorlage
        {
            // ReSharper disable once BadExpressionBracesLineBreaks
            get { return (UEbungsVorlageModel)GetValue(SelectetdVorlageProperty); }
            set
            {
                SetValue(SelectetdVorlageProperty, value);
            }
        }

        private static void SelectetdVorlagePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty DefaultKategorieProperty = DependencyProperty.Register(
            "DefaultKategorie",
            typeof(Guid),
            typeof(VorlageSelectControl),
            new PropertyMetadata(DefaultKategoriePropertyChanged));

        public Guid DefaultKategorie
        {
            // ReSharper disable once BadExpressionBracesLineBreaks
            get { return (Guid)GetValue(DefaultKategorieProperty); }
            set
            {
                SetValue(DefaultKategorieProperty, value);
            }
        }

        /// <summary>
        /// Binds two-way by default and writes back on every change, so a plain binding in the host
        /// stays in sync without setting a Mode.
        /// </summary>
        public static readonly DependencyProperty SelectedVorlageProperty = DependencyProperty.Register(
            "SelectedVorlage",
            typeof(UEbungsVorlageModel),
            typeof(VorlageSelectControl),
            new FrameworkPropertyMetadata(null)
            {
                BindsTwoWayByDefault = true,
                DefaultUpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
            });

        public UEbungsVorlageModel SelectedVorlage
        {
            // ReSharper disable once BadExpressionBracesLineBreaks
            get { return (UEbungsVorlageModel)GetValue(SelectedVorlageProperty); }
            set
            {
                SetValue(SelectedVorlageProperty, value);
            }
        }

        public static readonly DependencyProperty ShowFertigButtonProperty = DependencyProperty.Register(
            "ShowFertigButton",
            typeof(bool),
            typeof(VorlageSelectControl),
            new PropertyMetadata(true));

        public bool ShowFertigButton
        {
            // ReSharper disable once BadExpressionBracesLineBreaks
            get { return (bool)GetValue(ShowFertigButtonProperty); }
            set
            {
                SetValue(ShowFertigButtonProperty, value);
            }
        }

        private static void DefaultKategoriePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(sender is VorlageSelectControl vc)) return;

            // Unlike the common-model callback, this one only passes the category on and does not
            // rerun init.
            if (vc.viewModel != null)
            {
                vc.viewModel.DefaultKategorie = vc.DefaultKategorie;
            }
        }

        public static readonly RoutedEvent AddVorlageEvent = EventManager.RegisterRoutedEvent("AddVorlage", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VorlageSelectControl));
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

        public static readonly RoutedEvent FilterDoneEvent = EventManager.RegisterRoutedEvent("FilterDone", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VorlageSelectControl));
        public event RoutedEventHandler FilterDone
        {
            // ReSharper disable once BadExpressionBracesLineBreaks
            add { AddHandler(FilterDoneEvent, value); }
            remove { RemoveHandler(FilterDoneEvent, value); }
        }

        private void OnFilterDone()
        {
            var args = new RoutedEventArgs { RoutedEvent = FilterDoneEvent, Source = this };
            RaiseEvent(args);
        }


        private void VorlageControl_AddVorlage(object sender, RoutedEventArgs e)
        {
            // Expects the sender to be the VorlageControl that raised AddVorlage; any other
            // sender, or one without data, clears the selection and raises nothing.
            if (!(sender is VorlageControl vc) || vc.VorlageModelData == null)
            {
                this.SelectetdVorlage = null;
                return;
            }

            // The selection is stored before the event is raised, so AddVorlage handlers already
            // see the new SelectetdVorlage.
            this.SelectetdVorlage = vc.VorlageModelData;
            this.OnAddVorlage();
        }

        private void VorlageFilterControl_FilterDone(object sender, RoutedEventArgs e)
        {
            this.OnFilterDone();
        }
    }
}
