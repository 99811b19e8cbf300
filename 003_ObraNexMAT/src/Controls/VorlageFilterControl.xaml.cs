/*
 * Shows a filter panel that narrows the exercise templates of a TrainingCommonDataModel by
 * category, load range, motor skill, device, execution and a name text, and publishes the result
 * through the FilterdVorlagen dependency property. Combo-box and check-box changes rebuild the
 * list in three stages: dictionary filter, name filter, then clipping to a result count. The
 * name-only and count-only changes reuse the cached earlier stages. The static FilterStore keeps
 * the selections and the name across instances. While FilterStore.EnableUpdates is false, restored
 * selections arrive as view-model property changes, which the constructor's handler turns into
 * list rebuilds.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using System.ComponentModel;
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Controls
{
    public partial class VorlageFilterControl : UserControl
    {
        /// <summary>
        /// Public field; it becomes the rootGrid DataContext and is the only path the filter code
        /// uses to read the current selections.
        /// </summary>
        public VorlageFilterViewModel viewModel;

        /// <summary>
        /// With UpdateSourceTrigger.Explicit as the default, a TwoWay binding on this property
        /// writes back to its source only when UpdateSource is called explicitly.
        /// </summary>
        public static readonly DependencyProperty CommonDataModelProperty = DependencyProperty.Register("CommonDataModel", typeof(Models.TrainingCommonDataModel),
                                                                            typeof(VorlageFilterControl), new FrameworkPropertyMetadata(
                                                                             new PropertyChangedCallback(CommonDataModelPropertyChanged)) { DefaultUpdateSourceTrigger = UpdateSourceTrigger.Explicit });

        public static readonly DependencyProperty FilterdVorlagenProperty = DependencyProperty.Register("FilterdVorlagen", typeof(IList<Models.UEbungsVorlageModel>), typeof(VorlageFilterControl),
                                                                            new PropertyMetadata(new PropertyChangedCallback(FilterdVorlagenPropertyChanged)));

        public static readonly DependencyProperty DefaultKategorieProperty = DependencyProperty.Register("DefaultKategorie", typeof(Guid), typeof(VorlageFilterControl),
                                                                            new PropertyMetadata(new PropertyChangedCallback(DefaultKategoriePropertyChanged)));

        public static readonly DependencyProperty ShowFertigButtonProperty = DependencyProperty.Register("ShowFertigButton", typeof(bool), typeof(VorlageFilterControl), new PropertyMetadata(true));

        // FilterdVorlagen Changed - Event
        public static readonly RoutedEvent DataChangedEvent = EventManager.RegisterRoutedEvent("DataChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VorlageFilterControl));
        /// <summary>
        /// Set while CommonDataModelPropertyChanged restores state, so the intermediate list
        /// replacements raise no DataChanged and a single event is raised at the end.
        /// </summary>
        private bool inhibitDataChangedEvent = false;

        // Fertig-Button - Event
        public static readonly RoutedEvent FilterDoneEvent = EventManager.RegisterRoutedEvent("FilterDone", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VorlageFilterControl));

        // Privates
        private List<Models.UEbungsVorlageModel> prefilterdList;
        /// <summary>
        /// Caches for the combo-filtered and the name-filtered list, so that a name or result-count
        /// change can skip the dictionary scan.
        /// </summary>
        private List<Models.UEbungsVorlageModel> textfilterdList;
        /// <summary>
        /// Reentrancy guard for updateVorlageList, because one selection change can trigger another
        /// while the list is being built.
        /// </summary>
        private bool listUpdating = false;


        public VorlageFilterControl()
        {
            viewModel = new VorlageFilterViewModel();

            InitializeComponent();
            if (viewModel == null)
                viewModel = new VorlageFilterViewModel();
            // Updates are disabled around this assignment so that setting the default category is
            // not treated as a user change; the PropertyChanged handler is not attached yet at
            // this point.
            FilterStore.EnableUpdates = false;
            viewModel.DefaultKategorie = DefaultKategorie;
            FilterStore.EnableUpdates = true;

            rootGrid.DataContext = viewModel;
            // The handler reacts only while FilterStore.EnableUpdates is false, which is the state
            // CommonDataModelPropertyChanged sets while it restores stored selections. A Kategorie
            // change also refreshes the load ranges, and the other filter properties rebuild the
            // list directly.
            viewModel.PropertyChanged += new PropertyChangedEventHandler((sender, args) =>
            {
                if (!FilterStore.EnableUpdates)
                {
                    if (args.PropertyName == "Kategorie")
                        ComboBoxKategorie_SelectionChanged(null, null);

                    else if (args.PropertyName == "Motorik" || args.PropertyName == "Geraet"
                    || args.PropertyName == "Ausfuehrung" || args.PropertyName == "Belastungsbereich")
                        ComboBox_SelectionChanged(null, null);
                }
            });
        }

        public Models.TrainingCommonDataModel CommonDataModel
        {

            get
            {
                return (Models.TrainingCommonDataModel)GetValue(CommonDataModelProperty);
            }

            set
            {
                SetValue(CommonDataModelProperty, value);
            }
        }

        /// <summary>
        /// Runs when a new data model is bound. It disables updates, hands the model and default
        /// category to the view model, and rebuilds the view data. It then restores every stored
        /// selection that is non-null, and the stored name. Writing the name fires
        /// txtBoxVLName_TextChanged, whose list replacement is silenced by the inhibit flag.
        /// </summary>
        static private void CommonDataModelPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            VorlageFilterControl me = sender as VorlageFilterControl;
            if (me == null) { return; }

            if (me.viewModel != null)
            {
                // The previous value is saved so that EnableUpdates is switched back on only if it
                // was on before, which leaves an outer caller's disabled state intact.
                bool enableUpdates = FilterStore.EnableUpdates;
                FilterStore.EnableUpdates = false;
                me.viewModel.TrtCommonModel = me.CommonDataModel;
                me.viewModel.DefaultKategorie = me.DefaultKategorie;
                me.inhibitDataChangedEvent = true;
                me.viewModel.updateViewData();

                if (FilterStore.Kategorie != null)
                    me.viewModel.RestoreSelectedKategorie();
                if (FilterStore.Motorik != null)
                    me.viewModel.RestoreSelectedMotorik();
                if (FilterStore.Geraet != null)
                    me.viewModel.RestoreSelectedGeraet();
                if (FilterStore.Ausfuehrung != null)
                    me.viewModel.RestoreSelectedAusfuehrung();
                if (FilterStore.Name != null)
                    me.txtBoxVLName.Text = FilterStore.Name;
                me.inhibitDataChangedEvent = false;

                // Raised once after the flag is cleared, so listeners see one notification for the
                // whole restore.
                me.OnDataChanged();
                if (enableUpdates)
                    FilterStore.EnableUpdates = true;
            }
        }

        public IList<Models.UEbungsVorlageModel> FilterdVorlagen
        {
            get
            {
                return (IList<Models.UEbungsVorlageModel>)GetValue(FilterdVorlagenProperty);
            }

            set
            {
                SetValue(FilterdVorlagenProperty, value);
            }
        }

        /// <summary>
        /// The handlers always assign a freshly created collection, so each rebuild counts as a
        /// value change here and raises DataChanged unless it is inhibited.
        /// </summary>
        static private void FilterdVorlagenPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {

            VorlageFilterControl vfc = sender as VorlageFilterControl;
            if (vfc == null) { return; }

            vfc.OnDataChanged();
        }


        public Guid DefaultKategorie
        {
            get
            {
                return (Guid)GetValue(DefaultKategorieProperty);
            }

            set
            {
                SetValue(DefaultKategorieProperty, value);
            }
        }

        public bool ShowFertigButton
        {
            get { return (bool)GetValue(ShowFertigButtonProperty); }
            set
            {
                SetValue(ShowFertigButtonProperty, value);
            }
        }

        /// <summary>
        /// A category remembered in FilterStore takes priority; the new default is applied and the
        /// selection reset only when nothing is stored.
        /// </summary>
        static private void DefaultKategoriePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {

            VorlageFilterControl me = sender as VorlageFilterControl;
            if (me == null) { return; }

            if (me.viewModel != null)
            {
                if (FilterStore.Kategorie == null)
                {
                    me.viewModel.DefaultKategorie = me.DefaultKategorie;
                    me.viewModel.resetKategorieToDefault();
                }
            }
        }

        public event RoutedEventHandler DataChanged
        {
            add { AddHandler(DataChangedEvent, value); }
            remove { RemoveHandler(DataChangedEvent, value); }
        }

        /// <summary>
        /// Bubbles DataChanged with this control as the source, so parent elements can react to a
        /// new FilterdVorlagen.
        /// </summary>
        void OnDataChanged()
        {
            if (inhibitDataChangedEvent == true)
                return;

            RoutedEventArgs arg = new RoutedEventArgs();
            arg.RoutedEvent = DataChangedEvent;
            arg.Source = this;
            this.RaiseEvent(arg);
        }


        public event RoutedEventHandler FilterDone
        {
            add { AddHandler(FilterDoneEvent, value); }
            remove { RemoveHandler(FilterDoneEvent, value); }
        }

        /// <summary>
        /// Bubbling event raised by the Fertig button, letting a host close or confirm the filter
        /// panel.
        /// </summary>
        void OnFilterDone()
        {
            RoutedEventArgs arg = new RoutedEventArgs();
            arg.RoutedEvent = FilterDoneEvent;
            arg.Source = this;
            this.RaiseEvent(arg);
        }





        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            updateVorlageList();
        }

        /// <summary>
        /// Skipped until both a data model and a view model exist. The load-range choices are
        /// refreshed before filtering, because the load-range filter depends on the category.
        /// </summary>
        private void ComboBoxKategorie_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CommonDataModel == null || viewModel == null)
                return;

            viewModel.updateBelastungsbereich();
            updateVorlageList();
        }

        /// <summary>
        /// The name is stored for later restores. Only the name filter and clipping are rerun,
        /// using the cached combo-filtered list.
        /// </summary>
        private void txtBoxVLName_TextChanged(object sender, TextChangedEventArgs e)
        {
            FilterStore.Name = txtBoxVLName.Text;
            textfilterdList = generateTextFilterdList(prefilterdList);
            FilterdVorlagen = clipList(textfilterdList);
        }

        /// <summary>
        /// Only the clipping depends on the result count, so the cached name-filtered list is
        /// clipped again.
        /// </summary>
        private void cbBoxResultate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FilterdVorlagen = clipList(textfilterdList);
        }

        private void CheckBox_Changed(object sender, RoutedEventArgs e)
        {
            updateVorlageList();
        }

        private void ButtonFertig_Click(object sender, RoutedEventArgs e)
        {
            OnFilterDone();
        }



        // erzeugt eine Liste die den schon gesetzen Filtern entspricht
        void updateVorlageList()
        {
            // A nested call during a rebuild returns at once, and the outer call produces the
            // final list. The finally block clears the guard even if a stage throws.
            if (listUpdating == true)
                return;
            try
            {
                listUpdating = true;

                prefilterdList = generateComboBoxFilterdList();
                textfilterdList = generateTextFilterdList(prefilterdList);
                FilterdVorlagen = clipList(textfilterdList);
            }
            finally
            {
                listUpdating = false;
            }
        }

        // erzeugt eine Liste die den schon gesetzen comboBox-Filtern entspricht
        private List<Models.UEbungsVorlageModel> generateComboBoxFilterdList()
        {
            // An empty list is returned when no model is bound, which clears the visible results
            // instead of failing.
            List<Models.UEbungsVorlageModel> resultList = new List<Models.UEbungsVorlageModel>();
            if (CommonDataModel == null || viewModel == null)
                return resultList;
            // Each entry starts as a match, and any active filter that disagrees sets the flag to
            // false. A selection that is null or has an empty ID means that filter is off.
            bool respornd = false;

            foreach (var vl in CommonDataModel.UebungsVorlageDict)
            {
                respornd = true;
                if (vl.Value != null)
                {
                    ObraNex.Data.ORM.UEbungsVorlage ormVl = vl.Value;
                    if (viewModel.SelectedAusfuehrung != null)
                    {
                        if (viewModel.SelectedAusfuehrung.ID != Guid.Empty)
                        {
                            if (viewModel.SelectedAusfuehrung.ID != ormVl.AusfuehrungID)
                                respornd = false;
                        }
                    }
                    if (viewModel.SelectedGeraet != null)
                    {
                        if (viewModel.SelectedGeraet.ID != Guid.Empty)
                        {
                            if (viewModel.SelectedGeraet.ID != ormVl.GeraetID)
                                respornd = false;
                        }
                    }
                    if (viewModel.SelectedMotorik != null)
                    {
                        if (viewModel.SelectedMotorik.ID != Guid.Empty)
                        {
                            if (viewModel.SelectedMotorik.ID != ormVl.MotorikID)
                                respornd = false;
                        }
                    }
                    if (viewModel.SelectedKategorie != null)
                    {
                        if (viewModel.SelectedKategorie.ID != Guid.Empty)
                        {
                            // A template has no direct category. It is taken from its default load
                            // range, so with category K selected, a template whose default load
                            // range belongs to another category is dropped. A template whose load
                            // range is not found gets an empty ID and is dropped too.
                            Guid vlKategorieID = Guid.Empty;
                            var vlBelastungsbereich = CommonDataModel.getBelastungsbereich(ormVl.DefaultBelastungsbereichID);
                            if (vlBelastungsbereich != null)
                                vlKategorieID = vlBelastungsbereich.KategorieID;

                            if (viewModel.SelectedKategorie.ID != vlKategorieID)
                                respornd = false;
                            // The load-range filter is applied only inside an active category
                            // filter; without a category, the selected load range is ignored.
                            if (viewModel.SelectedBelastungsbereich != null)
                            {
                                if (viewModel.SelectedBelastungsbereich.ID != Guid.Empty)
                                {
                                    if (viewModel.SelectedBelastungsbereich.ID != ormVl.DefaultBelastungsbereichID)
                                        respornd = false;
                                }
                            }
                        }
                    }
                    if (true == respornd)
                    {   // Eintrag entspricht den Filter-Vorgaben
                        // Each match is wrapped in a new UEbungsVorlageModel, so every rebuild
                        // yields new model objects and does not reuse the previous ones.
                        Models.UEbungsVorlageModel vlm = new Models.UEbungsVorlageModel(CommonDataModel.Factory, CommonDataModel, ormVl);
                        resultList.Add(vlm);
                    }
                }
            }   // end foreach
            return resultList;
        }

        // erzeugt eine Liste die den schon gesetzen textBox-Filtern entspricht
        private List<Models.UEbungsVorlageModel> generateTextFilterdList(List<Models.UEbungsVorlageModel> input)
        {
            // Case-insensitive substring match on the template name via ToLower; null entries,
            // null templates and null names are always left out.
            List<Models.UEbungsVorlageModel> resultList = new List<Models.UEbungsVorlageModel>();

            if (input != null)
                if (input.Count > 0)
                {

                    foreach (var l in input)
                    {
                        if (l != null)
                            if (l.Vorlage != null)
                                if (l.Vorlage.Name != null)
                                    if (l.Vorlage.Name.ToLower().Contains(txtBoxVLName.Text.ToLower()))
                                        resultList.Add(l);
                    }
                }

            return resultList;
        }

        // kürzt die Liste auf < Start-Limit bzw. < auf setzen der ComboBox
        private IList<Models.UEbungsVorlageModel> clipList(List<Models.UEbungsVorlageModel> input)
        {
            var resultList = new ObservableCollection<Models.UEbungsVorlageModel>();
            int limit = 20;
            if (cbBoxResultate != null)
                if (cbBoxResultate.SelectedIndex >= 0)
                    limit = (int)cbBoxResultate.SelectedItem;

            if (input == null)
                return resultList;

            int count = 0;
            // The count is checked after adding, so even a limit of zero or less still returns one
            // entry when the input is non-empty.
            foreach (var v in input.OrderBy(x => x.Vorlage.Name))
            {
                resultList.Add(v);
                count += 1;
                if (count >= limit)
                    break;
            }
            return resultList;
        }

    }









    /**
     * statische Klasse
     * dient dem settings-behalten im TrainingPlan-EditorView
     */
    static internal class FilterStore
    {
        /// <summary>
        /// Static state shared by every filter control for the lifetime of the process, so a filter
        /// reopened in the editor shows the previous settings.
        /// </summary>
        static public ViewModels.IdStringContainer Kategorie { get; set; }
        static public ViewModels.IdStringContainer Motorik { get; set; }
        static public ViewModels.IdStringContainer Belastungsbereich { get; set; }
        static public ViewModels.IdStringContainer Geraet { get; set; }
        static public ViewModels.IdStringContainer Ausfuehrung { get; set; }
        /// <summary>
        /// Starts false and is turned on by the first constructed control; while it is false,
        /// view-model changes are handled as restores by the control's PropertyChanged handler.
        /// </summary>
        static public bool EnableUpdates { get; set; }
        static public string Name { get; set; }

        /// <summary>
        /// Clears the stored selections and name so that the next data-model binding starts
        /// unfiltered; EnableUpdates is left unchanged.
        /// </summary>
        static public void Reset()
        {
            Kategorie = null;
            Motorik = null;
            Belastungsbereich = null;
            Geraet = null;
            Ausfuehrung = null;
            Name = null;
        }
    }
}
