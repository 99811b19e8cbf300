/*
 * Filters the training units in AthletTrainingsEinheitDict by the selections in ViewModel and
 * publishes the result as a list of TrainingEinheitModel in FilterdTrainingsEinheiten. The
 * selections are unit type, a name substring, used, base or not-used status, goal and main
 * category. Dependency properties supply the inputs: CommonDataModel provides the model cache and
 * base-unit lookup, and ViewModel holds the selections and receives the two counter texts. A new
 * dictionary or any change in the filter controls runs updateTrainingsEinheitList. That method
 * prefilters the units, splits them into shared used, base and template collections, then maps,
 * filters, deduplicates and sorts the models. Assigning the result raises DataChanged, and the
 * finish button raises FilterDone.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.HitInfo;
using Newtonsoft.Json.Linq;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ObraNex.MAT.Controls
{
    /// <summary>
    ///     Interaction logic for TrainingsEinheitFilterControl.xaml
    /// </summary>
    public partial class TrainingsEinheitFilterControl : UserControl
    {
        /// <summary>
        /// Taken from CommonDataModel.Factory when CommonDataModel is assigned. While it is null,
        /// no unit can be turned into a model, so every rebuild ends with an empty list.
        /// </summary>
        private TEMCacheModel _tEMCache;
        /// <summary>
        /// Holds the result of the last generateSimpleFilterdList call, which is also the input to
        /// the later steps of the same update.
        /// </summary>
        private IList<Trainingseinheit> prefilterdList;
        /// <summary>
        /// Non-template units dated within the last 30 days or later, keyed by ID. It is rebuilt by
        /// generateUsedLists on every update and read by generateFilterdModels afterwards.
        /// </summary>
        private Dictionary<Guid, Trainingseinheit> usedDict;
        /// <summary>
        /// Base units of the entries in usedDict, keyed by BasisEinheitID, so each base unit is
        /// looked up only once per update.
        /// </summary>
        private Dictionary<Guid, Trainingseinheit> usedBaseDict;
        /// <summary>
        /// Templates from the prefiltered list, collected by generateUsedLists.
        /// </summary>
        private List<Trainingseinheit> notUsedList;
        /// <summary>
        /// Reentrancy guard: while a rebuild runs, further update requests return at once and are
        /// dropped, not queued.
        /// </summary>
        private bool listUpdating = false;
        /// <summary>
        /// While set, update requests return before they are counted. The Loaded handler and the
        /// dictionary change handler both clear it.
        /// </summary>
        private bool inhibitUpdate = false;
        /// <summary>
        /// Incremented before the reentrancy check, so it also counts requests that were dropped
        /// while a rebuild was running.
        /// </summary>
        private int updateCount = 0;

        public TrainingsEinheitFilterControl()
        {
            InitializeComponent();
            // init runs only if InitializeComponent has already set a view model. A later
            // assignment goes through ViewModelPropertyPropertyChanged, which rebinds the grid but
            // does not call init.
            if (ViewModel != null) ViewModel.init();
            rootGrid.DataContext = ViewModel;
        }

        // 
        // CommonDataModel Dependency-Property
        // 
        public static readonly DependencyProperty CommonDataModelProperty = DependencyProperty.Register("CommonDataModel",
        typeof(TrainingCommonDataModel),
        typeof(TrainingsEinheitFilterControl),
        new PropertyMetadata(CommonDataModelPropertyChanged));

        public TrainingCommonDataModel CommonDataModel
        {
            get { return (TrainingCommonDataModel)GetValue(CommonDataModelProperty); }
            set { SetValue(CommonDataModelProperty, value); }
        }

        /// <summary>
        /// Only caches the factory's model cache and does not trigger a rebuild. If the new model
        /// or its Factory is null, the previous cache is kept.
        /// </summary>
        private static void CommonDataModelPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var control = sender as TrainingsEinheitFilterControl;
            if (control == null)
                return;
            if (control.CommonDataModel != null && control.CommonDataModel.Factory != null)
            {
                control._tEMCache = control.CommonDataModel.Factory.TrTEMCache;
            }
        }

        // 
        // ViewModel Dependency-Property
        // 
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel",
        typeof(TrainingsEinheitFilterViewModel),
        typeof(TrainingsEinheitFilterControl),
        new PropertyMetadata(ViewModelPropertyPropertyChanged));

        public TrainingsEinheitFilterViewModel ViewModel
        {
            get { return (TrainingsEinheitFilterViewModel)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        private static void ViewModelPropertyPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var control = sender as TrainingsEinheitFilterControl;
            if (control == null)
                return;
            // Rebinding rootGrid keeps the XAML bindings pointed at the current view model after
            // it is replaced.
            control.rootGrid.DataContext = control.ViewModel;
        }


        

        // 
        // Dictionary<Guid, Trainingseinheit> AthletTrainingsEinheitDict Dependency-Property
        // 
        public static readonly DependencyProperty AthletTrainingsEinheitDictProperty = DependencyProperty.Register("AthletTrainingsEinheitDict",
        typeof(Dictionary<Guid, Trainingseinheit>),
        typeof(TrainingsEinheitFilterControl),
        new PropertyMetadata(AthletTrainingsEinheitDictPropertyChanged));

        public Dictionary<Guid, Trainingseinheit> AthletTrainingsEinheitDict
        {
            get { return (Dictionary<Guid, Trainingseinheit>)GetValue(AthletTrainingsEinheitDictProperty); }
            set { SetValue(AthletTrainingsEinheitDictProperty, value); }
        }

        /// <summary>
        /// Dependency properties raise this handler only when a different instance is assigned.
        /// Adding to or removing from the same dictionary therefore does not refresh the list.
        /// </summary>
        private static void AthletTrainingsEinheitDictPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var control = sender as TrainingsEinheitFilterControl;
            if (control == null)
                return;

            control.updateTrainingsEinheitList();

            // Cleared after the rebuild, so this update still returns early if the flag was set
            // when the dictionary arrived.
            control.inhibitUpdate = false;
        }

        // 
        // DateTime DefaultDate Dependency-Property
        // 
        public static readonly DependencyProperty DefaultDateProperty = DependencyProperty.Register("DefaultDate",
        typeof(DateTime),
        typeof(TrainingsEinheitFilterControl),
        new PropertyMetadata(DefaultDatePropertyPropertyChanged));

        /// <summary>
        /// Used as PlanedDateTime for models that have no TrainingsEinheit.
        /// </summary>
        public DateTime DefaultDate
        {
            get { return (DateTime)GetValue(DefaultDateProperty); }
            set { SetValue(DefaultDateProperty, value); }
        }

        private static void DefaultDatePropertyPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var control = sender as TrainingsEinheitFilterControl;
            if (control == null)
                return;
            DateTime date = control.DefaultDate;
        }



        // 
        // FilterdTrainingsEinheiten Dependency-Property
        // 
        public static readonly DependencyProperty FilterdTrainingsEinheitenProperty = DependencyProperty.Register("FilterdTrainingsEinheiten",
        typeof(IList<TrainingEinheitModel>),
        typeof(TrainingsEinheitFilterControl),
        new PropertyMetadata(FilterdTrainingsEinheitenPropertyChanged));

        /// <summary>
        /// Null when the prefiltered list is empty or a dependency is missing, and otherwise an
        /// ObservableCollection sorted by name.
        /// </summary>
        public IList<TrainingEinheitModel> FilterdTrainingsEinheiten
        {
            get { return (IList<TrainingEinheitModel>)GetValue(FilterdTrainingsEinheitenProperty); }
            set { SetValue(FilterdTrainingsEinheitenProperty, value); }
        }

        /// <summary>
        /// Fires only when the value actually changes. Two consecutive empty results both give
        /// null, so the second raises no DataChanged.
        /// </summary>
        private static void FilterdTrainingsEinheitenPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var control = sender as TrainingsEinheitFilterControl;
            if (control == null)
                return;
            control.OnDataChanged();
        }

        // 
        // DataChanged
        // 
        public static readonly RoutedEvent DataChangedEvent = EventManager.RegisterRoutedEvent(
            "DataChanged", RoutingStrategy.Direct, typeof(RoutedEventHandler), 
            typeof(TrainingsEinheitFilterControl));

        /// <summary>
        /// Registered with direct routing, so only handlers attached to this control receive it and
        /// it does not bubble to parents.
        /// </summary>
        public event RoutedEventHandler DataChanged
        {
            add { AddHandler(DataChangedEvent, value); }
            remove { RemoveHandler(DataChangedEvent, value); }   
        }

        private void OnDataChanged()
        {
            var eventArgs = new RoutedEventArgs();
            eventArgs.RoutedEvent = DataChangedEvent;
            eventArgs.Source = this;
            RaiseEvent(eventArgs);
        }

        // 
        // FilterDone
        // 
        public static readonly RoutedEvent FilterDoneEvent = EventManager.RegisterRoutedEvent(
            "FilterDone", RoutingStrategy.Direct, typeof(RoutedEventHandler),
            typeof(TrainingsEinheitFilterControl));

        public event RoutedEventHandler FilterDone
        {
            add { AddHandler(FilterDoneEvent, value); }
            remove { RemoveHandler(FilterDoneEvent, value); }
        }

        /// <summary>
        /// Signals only that the user pressed the finish button. The current result stays in
        /// FilterdTrainingsEinheiten.
        /// </summary>
        private void OnFilterDone()
        {
            var eventArgs = new RoutedEventArgs();
            eventArgs.RoutedEvent = FilterDoneEvent;
            eventArgs.Source = this;
            RaiseEvent(eventArgs);
        }



        /// <summary>
        /// Each filter control triggers a full rebuild from AthletTrainingsEinheitDict rather than
        /// refining the previous result.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            updateTrainingsEinheitList();
        }

        private void txtBoxVLName_TextChanged(object sender, TextChangedEventArgs e)
        {
            updateTrainingsEinheitList();
        }

        private void CheckBox_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            updateTrainingsEinheitList();
        }

        private void ButtonFertig_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            OnFilterDone();
        }

        /// <summary>
        /// Runs the three steps in a fixed order. The prefilter produces the input list,
        /// generateUsedLists fills the shared collections from it, and generateFilterdModels reads
        /// both and sets the counters.
        /// </summary>
        private void updateTrainingsEinheitList()
        {
            if (inhibitUpdate)
                return;
            updateCount += 1;
            if (listUpdating)
                return;

            try
            {
                listUpdating = true;
                // The result is kept in a field so that the model step below works on the same
                // list that the used collections were built from.
                prefilterdList = generateSimpleFilterdList();
                generateUsedLists(prefilterdList);
                Stopwatch sw = new Stopwatch();
                sw.Start();
                // Assigning the dependency property raises DataChanged through its change handler
                // while listUpdating is still true. Any update a handler requests at that point is
                // ignored.
                this.FilterdTrainingsEinheiten = generateFilterdModels(prefilterdList);
                sw.Stop();
                // Logs only the time of the model step, in milliseconds.
                Trace.WriteLine(string.Format("TEFC updateTrainingsEinheitList : {0}", sw.Elapsed.TotalMilliseconds));
            }
            catch { }
            finally { listUpdating = false; }
        }


        /// <summary>
        /// Keeps a unit when its type matches an enabled selection and its name contains the filter
        /// text. For example, a unit with Effektivierung false passes while EntwicklungSelected is
        /// true, even if EffektivierungSelected is false. If neither selection is true, nothing
        /// passes.
        /// </summary>
        private IList<Trainingseinheit> generateSimpleFilterdList()
        {
            IList<Trainingseinheit> liste = new List<Trainingseinheit>();
            // When the athlete dictionary is empty or a dependency is missing, the result is an
            // empty list. generateFilterdModels then returns null, so FilterdTrainingsEinheiten
            // becomes null and the counter texts show zero.
            if (this.AthletTrainingsEinheitDict is null || this.AthletTrainingsEinheitDict.Count < 1 ||
                this.CommonDataModel is null || this.ViewModel is null)
                return liste;

            bool adda;
            foreach (KeyValuePair<Guid, Trainingseinheit> te in this.AthletTrainingsEinheitDict)
            {
                // Reset for every unit, so a match never carries over from the previous entry.
                adda = false;
                if (te.Value != null)
                {
                    Trainingseinheit _tet = te.Value;

                    // Only an explicit true enables this selection, and the unit's Effektivierung
                    // flag must then be true as well.
                    if (this.ViewModel.EffektivierungSelected == true)
                    {
                        if (this.ViewModel.EffektivierungSelected == _tet.Effektivierung)
                        {
                            adda = true;
                        }
                    }
                    
                    // Development units are those whose Effektivierung flag is false.
                    if (this.ViewModel.EntwicklungSelected == true)
                    {
                        if (this.ViewModel.EntwicklungSelected == !_tet.Effektivierung)
                        {
                            adda = true;
                        }
                    }

                    // TrainingsEinheiten der Plaene nicht in die Liste in das Fenster aufnehmen
                    if (_tet.Vorlage == true)
                    {
                        // A template counts as part of a plan when it has a PoolID. Such templates
                        // are dropped even if their type matched, while templates with an empty
                        // PoolID stay.
                        if (_tet.PoolID != Guid.Empty)
                        {
                            adda = false;
                        }
                    }

                    if (adda == true)
                    {
                        // The name match is a case-insensitive substring test. An empty NameFilter
                        // keeps every name, a null Name matches only that, and a null NameFilter
                        // throws and aborts the whole update.
                        if ((_tet.Name ?? string.Empty).ToLower().Contains(this.ViewModel.NameFilter.ToLower()) == true)
                        {
                            liste.Add(_tet);
                        }
                    }
                }
            }

            return liste;
        }

        /// <summary>
        /// Sorts the prefiltered units into groups. Non-template units dated within the last 30
        /// days or later go to usedDict, and their base units go to usedBaseDict. Templates go to
        /// notUsedList, and older non-template units land in none of these collections.
        /// </summary>
        private void generateUsedLists(IList<Trainingseinheit> teList)
        {
            // New collections are created before the early returns, so later steps always find
            // empty collections rather than null or last update's data.
            this.usedBaseDict = new Dictionary<Guid, Trainingseinheit>();
            this.usedDict = new Dictionary<Guid, Trainingseinheit>();
            this.notUsedList = new List<Trainingseinheit>();

            if (teList is null || teList.Count < 1)
                return;
            if (this.CommonDataModel is null)
                return;

            Trainingseinheit _baseTE = null;
            foreach (Trainingseinheit te in teList)
            {
                if (te != null)
                {
                    if (te.Vorlage == false)
                    {
                        // The window is relative to the current time. A unit dated 10 days ago is
                        // used, one dated 45 days ago is not, and any future date counts as used.
                        if (te.DefaultZeit.AddDays(30) > DateTime.Now)
                        {
                            this.usedDict.Add(te.ID, te);
                            if (te.BasisEinheitID != Guid.Empty)
                            {
                                if (this.usedBaseDict.ContainsKey(te.BasisEinheitID) == false)
                                {
                                    // A base ID whose lookup returns null is not stored, so it is
                                    // looked up again when the next unit with the same base ID is
                                    // reached.
                                    _baseTE = this.CommonDataModel.getTrainingsEinheit(te.BasisEinheitID, false);
                                    if (_baseTE != null)
                                    {
                                        this.usedBaseDict.Add(te.BasisEinheitID, _baseTE);
                                    }
                                }
                            }
                            // Skips the template check below, since a used unit is never a
                            // template.
                            continue;
                        }
                    }

                    // Vorlagen
                    if (te.Vorlage == true)
                    {
                        this.notUsedList.Add(te);
                    }
                }
            }
        }
        /// <summary>
        /// Builds the union of the groups enabled in ViewModel, maps each unit to its cached model
        /// and applies the goal and category filters. It then merges equal models and sorts the
        /// result by name. The input must come from the same update as the collections filled by
        /// generateUsedLists.
        /// </summary>
        private ObservableCollection<TrainingEinheitModel> generateFilterdModels(IList<Trainingseinheit> prefilterdList)
        {
            ObservableCollection<TrainingEinheitModel> liste = null;
            // An empty input resets both counters to zero and yields null.
            if (prefilterdList is null || prefilterdList.Count < 1)
            {
                if (this.ViewModel != null)
                {
                    this.ViewModel.NR_Trainingseinheiten = String.Format(Strings.TrainingsEinheitFilterControl_Sum_Trainingseinheiten, 0);
                    this.ViewModel.NR_UEbungen = String.Format(Strings.TrainingsEinheitFilterControl_Sum_Übungen, 0);
                }
                return liste;
            }
            // Returns null without touching the counters when a dependency is missing.
            if (this.CommonDataModel is null || this.ViewModel is null)
                return liste;

            List<Trainingseinheit> TEliste = new List<Trainingseinheit>();
            TrainingEinheitModel _teModel = null;

            // Used units are taken from usedDict, so they pass the same type and name prefilter as
            // the other groups.
            if (this.ViewModel.VerwendetSelected == true)
            {
                if (this.usedDict != null)
                {
                    if (this.usedDict.Count > 0)
                    {
                        foreach (KeyValuePair<Guid, Trainingseinheit> _te in this.usedDict)
                        {
                            if (_te.Value != null)
                            {
                                TEliste.Add(_te.Value);
                            }
                        }
                    }
                }
            }
            // Base units are looked up by ID and did not go through the name or type prefilter.
            if (this.ViewModel.VerwendetBaseSelected == true)
            {
                if (this.usedBaseDict != null)
                {
                    if (this.usedBaseDict.Count > 0)
                    {
                        foreach (KeyValuePair<Guid, Trainingseinheit> _te in this.usedBaseDict)
                        {
                            if (_te.Value != null)
                            {
                                TEliste.Add(_te.Value);
                            }
                        }
                    }
                }
            }
            // Not used means any prefiltered unit whose ID is neither in usedDict nor a key of
            // usedBaseDict. This covers templates and also non-template units older than 30 days.
            if (this.ViewModel.NichtVerwendetSelected == true)
            {
                if (prefilterdList != null)
                {
                    if (prefilterdList.Count > 0)
                    {
                        foreach (Trainingseinheit te in prefilterdList)
                        {
                            if (te != null)
                            {
                                if (this.usedDict.ContainsKey(te.ID) == false)
                                {
                                    if (this.usedBaseDict.ContainsKey(te.ID) == false)
                                    {
                                        TEliste.Add(te);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            _teModel = null;
            int allUebungen = 0;
            Guid filterZiel = new Guid();
            if(this.ViewModel.SelectedZiel != null)
            {
                filterZiel = this.ViewModel.SelectedZiel.ID;
            }

            List<TrainingEinheitModel> addModelList = new List<TrainingEinheitModel>();
            foreach (Trainingseinheit te in TEliste)
            {
                if (te != null)
                {
                    if (this._tEMCache != null)
                    {
                        // When the cache is null, _teModel stays null for every unit and nothing
                        // is added.
                        _teModel = this._tEMCache.getTrainingEinheitModelByTE(te);
                    }
                    if (_teModel != null)
                    {
                        if((filterZiel == new Guid()) || _teModel.testHasZiel(filterZiel) == true)
                        {
                            if (_teModel.TrainingsEinheit != null)
                            {
                                if (_teModel.TrainingsEinheit.Vorlage == false)
                                {
                                    // Non-template units are shown at their own DefaultZeit, while
                                    // templates keep whatever PlanedDateTime the cached model
                                    // already holds.
                                    _teModel.PlanedDateTime = _teModel.TrainingsEinheit.DefaultZeit;
                                }
                                if (this.ViewModel != null)
                                {
                                    // A selected category with an empty ID stands for all
                                    // categories. Any other ID must equal the model's
                                    // HauptKategorie ID, and models without a HauptKategorie are
                                    // dropped. With no category selected, the model is added
                                    // further down.
                                    if (this.ViewModel.SelectedKategorie != null)
                                    {
                                        if (this.ViewModel.SelectedKategorie.ID == new Guid())
                                        {
                                            addModelList.Add(_teModel);
                                            if (_teModel.UebungsListe != null)
                                            {
                                                allUebungen += _teModel.UebungsListe.Count;
                                            }
                                            continue;
                                        }
                                        else
                                        {
                                            if (_teModel.HauptKategorie != null)
                                            {
                                                if (this.ViewModel.SelectedKategorie.ID == _teModel.HauptKategorie.ID)
                                                {
                                                    addModelList.Add(_teModel);
                                                    if (_teModel.UebungsListe != null)
                                                    {
                                                        allUebungen += _teModel.UebungsListe.Count;
                                                    }
                                                    continue;
                                                }
                                            }
                                            // Drops models whose main category is missing or does
                                            // not match.
                                            continue;
                                        }
                                    }
                                }
                                addModelList.Add(_teModel);
                                if (_teModel.UebungsListe != null)
                                {
                                    allUebungen += _teModel.UebungsListe.Count;
                                }
                            }
                            else
                            {
                                // Models without a TrainingsEinheit get DefaultDate as their date
                                // but are not added to the result.
                                _teModel.PlanedDateTime = this.DefaultDate;
                            }
                        }
                    }
                }
            }

            { // sortieren in alphabetischer Reihenfolge
                // Distinct keeps the first of several equal models in the order of addModelList,
                // and that survivor is then placed by its Name.
                var sorteSWDModel = from sv in addModelList select sv;
                var ds = sorteSWDModel.Distinct(new DetectEqualTrainingseinheitModels()).OrderBy(x => x.Name);
                liste = new ObservableCollection<TrainingEinheitModel>(ds);
            }

            if (this.ViewModel != null)
            {
                // allUebungen was summed before deduplication. For example, two merged models
                // named "A" with 3 equal exercises each give 1 unit but 6 exercises.
                this.ViewModel.NR_Trainingseinheiten = String.Format(Strings.TrainingsEinheitFilterControl_Sum_Trainingseinheiten, liste.Count);
                this.ViewModel.NR_UEbungen = String.Format(Strings.TrainingsEinheitFilterControl_Sum_Übungen, allUebungen);
            }
            return liste;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Only clears the flag and does not start a rebuild.
            this.inhibitUpdate = false;
        }

        /// <summary>
        /// Used by Distinct in generateFilterdModels to merge models that show the same unit
        /// contents.
        /// </summary>
        private class DetectEqualTrainingseinheitModels : IEqualityComparer<TrainingEinheitModel>
        {

            public DetectEqualTrainingseinheitModels() { }
            // Models are equal if their names and their exercises are equal. 
            public bool Equals(TrainingEinheitModel x, TrainingEinheitModel y)
            {
                // Names are compared as exact, case-sensitive strings.
                if (x.Name == y.Name)
                {
                    // Null-conditional counts make two null exercise lists compare equal here.
                    if (x.UebungsListe?.Count == y.UebungsListe?.Count)
                    {
                        if (x.UebungsListe != null || y.UebungsListe != null)
                        {
                            // Both lists are sorted by exercise name and compared pairwise, so
                            // order does not matter but each position must match after sorting.
                            var pairs = x.UebungsListe.OrderBy(a => a.Name).Zip(y.UebungsListe.OrderBy(b => b.Name), (a, b) => new { a, b });
                            return pairs.All(pair => UebungenEqual(pair.a, pair.b));
                        }
                        return true;
                    }

                }
                return false;
            }


            /// <summary>
            /// Two entries without an UEbung are equal, and only one missing makes them different.
            /// Otherwise the three numbers must each differ by less than 0.001, so 10.0 and 10.0005
            /// match while 10.0 and 10.002 do not, and the text must match exactly.
            /// </summary>
            private bool UebungenEqual(UEbungModel a, UEbungModel b)
            {
                if (a.UEbung == null)
                {
                    if (b.UEbung == null)
                    {
                        return true;
                    }
                }
                if (a.UEbung == null || b.UEbung == null)
                {
                    return false;
                }
                if (Math.Abs(a.UEbung.WertEinheit1 - b.UEbung.WertEinheit1) < 0.001f)
                {
                    if (Math.Abs(a.UEbung.WertEinheit2 - b.UEbung.WertEinheit2) < 0.001f)
                    {
                        if (Math.Abs(a.UEbung.ZusatzEingabeNum - b.UEbung.ZusatzEingabeNum) < 0.001f)
                        {
                            return (a.UEbung.ZusatzEingabeText == b.UEbung.ZusatzEingabeText);
                        }
                    }
                }
                return false;
            }

            public int GetHashCode(TrainingEinheitModel obj)
            {
                // Hashing by name only keeps this consistent with Equals, because equal models
                // always have equal names. A null Name hashes to 0.
                return obj.Name?.GetHashCode() ?? 0;
            }
        }
    }

}
