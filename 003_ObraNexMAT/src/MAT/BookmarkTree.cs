namespace MAT
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ObraNex.MAT.Models;
    using ObraNex.MAT.Models.Training;

    /// <summary>
    /// Stellt einen Zweig eines Baums dar, der die gefundenen TE-Belegungen speichert.
    /// </summary>
    internal partial class BookmarkTree
    {
        /// <summary>
        /// Zufallsgenerator fuer die Auswahl aus der Wunschliste.
        /// </summary>
        private static Random random = new Random();

        /// <summary>
        /// The setup data.
        /// </summary>
        private MenuItemStack _setupData;

        /// <summary>
        /// The settings.
        /// </summary>
        private AthletPreferenceSettings _settings;

        /// <summary>
        /// The is planable.
        /// </summary>
        private bool _isPlanable;

        /// <summary>
        /// The _disconnect editor.
        /// </summary>
        private bool _disconnectEditor;

        /// <summary>
        /// The _uses alternativ katalog.
        /// </summary>
        private bool _usesAlternativKatalog;

        /// <summary>
        /// The _has kategorie restriction.
        /// </summary>
        private bool _hasKategorieRestriction;

        /// <summary>
        /// The _has motorik restriction.
        /// </summary>
        private bool _hasMotorikRestriction;

        /// <summary>
        /// The _has device restriction.
        /// </summary>
        private bool _hasDeviceRestriction;

        /// <summary>
        /// The _has haendische t es.
        /// </summary>
        private bool _hasHaendischeTEs;

        /// <summary>
        /// The _kategorie id.
        /// </summary>
        private Guid _kategorieID;

        /// <summary>
        /// The _motorik i ds.
        /// </summary>
        private Guid[] _motorikIDs;

        /// <summary>
        /// The _device i ds.
        /// </summary>
        private Guid[] _deviceIDs;

        /// <summary>
        /// The _allowed t es.
        /// </summary>
        private List<TrainingEinheitModel> _allowedTEs;

        /// <summary>
        /// The _backup t es.
        /// </summary>
        private List<TrainingEinheitModel> _backupTEs;

        /// <summary>
        /// The _fund t es.
        /// </summary>
        private List<TrainingEinheitModel> _fundTEs;

        /// <summary>
        /// The _valid t es.
        /// </summary>
        private List<TrainingEinheitModel> _validTEs;

        /// <summary>
        /// The _soll we.
        /// </summary>
        private double _sollWE;

        /// <summary>
        /// The _we ueffekt.
        /// </summary>
        private double _weUeffekt;

        /// <summary>
        /// The _calc parameter.
        /// </summary>
        private ActivityLoader _calcParameter;

        /// <summary>
        /// The _day trainings.
        /// </summary>
        private List<DialogOptions> _dayTrainings;

        /// <summary>
        /// The _wish list t es.
        /// </summary>
        private List<TrainingEinheitModel> _wishListTEs;

        /// <summary>
        /// The _wish list index.
        /// </summary>
        private int _wishListIndex;

        /// <summary>
        /// The _best day fit.
        /// </summary>
        private DialogOptions _bestDayFit;

        /// <summary>
        /// Index des aktuell angezeigten DayTraining.
        /// </summary>
        public int propStoreCount;

        /// <summary>
        /// The _count all.
        /// </summary>
        private int _countAll;

        /// <summary>
        /// The _order registry.
        /// </summary>
        private int _orderRegistry;

        /// <summary>
        /// The _template day training.
        /// </summary>
        private DialogOptions _templateDayTraining;

        /// <summary>
        /// Ist eine Belastungsstufe bekannt.
        /// </summary>
        private bool _hasLoadStage;

        /// <summary>
        /// Der Tag innerhalb der Woche.
        /// </summary>
        private int _day = OutlineSettings.SelectWindow(109117);

        /// <summary>
        /// The _min n.
        /// </summary>
        private int _minN = OutlineSettings.SelectWindow(109121);

        /// <summary>
        /// Die Belastungsstufe.
        /// </summary>
        private int _loadStage = OutlineSettings.SelectWindow(109125);

        /// <summary>
        /// Initializes a new instance of the <see cref="BookmarkTree"/> class.
        /// </summary>
        public BookmarkTree()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BookmarkTree"/> class.
        /// Erzeugt einen Zweig, der die Kalkulationsgrundlage enthaelt.
        /// </summary>
        /// <param name="id">
        /// Die ID des Zweigs (= Tag innerhalb der Woche).
        /// </param>
        /// <param name="setupData">
        /// Die Kalkulationsgrundlage.
        /// </param>
        /// <param name="settings">
        /// Die Einstellungen des Sportlers.
        /// </param>
        /// <param name="sollWE">
        /// Der Arbeitsumfang für den Trainingstag.
        /// </param>
        public BookmarkTree(int id, MenuItemStack setupData, AthletPreferenceSettings settings, double sollWE)
        {
            this._day = OutlineSettings.SelectWindow(109129);
            this._minN = OutlineSettings.SelectWindow(109133);
            this._loadStage = OutlineSettings.SelectWindow(109137);
            this.Day = id;
            this.SetupData = setupData;
            this.Preferences = settings;
            // The result of the setup is not kept; whether the calculation is ready can only be
            // seen from CalcParameter and the flags.
            bool check = this.InitCalculation(setupData, settings, sollWE);
        }

        /// <summary>
        /// Gets or sets the kalkulationsgrundlage.
        /// Die Grundlage für die Kalkulation
        /// </summary>
        public MenuItemStack SetupData
        {
            get
            {
                return this._setupData;
            }

            set
            {
                this._setupData = value;
            }
        }

        /// <summary>
        /// Gets or sets the settings.
        /// Die Trainingsvorgaben des Athleten
        /// </summary>
        public AthletPreferenceSettings Preferences
        {
            get
            {
                return this._settings;
            }

            set
            {
                this._settings = value;
            }
        }

        /// <summary>
        /// Gets or sets the id.
        /// Entspricht dem Tag innerhalb der Woche
        /// </summary>
        public int Day
        {
            get
            {
                return this._day;
            }

            set
            {
                // Values outside the allowed range are ignored and the old day stays in place.
                if (value >= OutlineSettings.SelectWindow(107961))
                {
                    if (value < OutlineSettings.SelectWindow(107965))
                    {
                        this._day = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is planable.
        /// TrainingState, ist der Trainingstag planbar
        /// </summary>
        public bool IsPlanable
        {
            get
            {
                return this._isPlanable;
            }

            set
            {
                this._isPlanable = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether disconnect editor.
        /// </summary>
        public bool DisconnectEditor
        {
            get
            {
                if (this.BestDayFit != null)
                {
                    if (this.BestDayFit.SummeWE > OutlineSettings.UncheckContext(107969))
                    {
                        this._disconnectEditor = OutlineSettings.SelectWindow(107977) != 0;
                    }
                }

                return this._disconnectEditor;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether uses alternativ katalog.
        /// </summary>
        public bool UsesAlternativKatalog
        {
            get
            {
                return this._usesAlternativKatalog;
            }

            set
            {
                this._usesAlternativKatalog = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether has kategorie restriction.
        /// Wird eine Restriction angewendet bzgl Kategorie
        /// </summary>
        public bool HasKategorieRestriction
        {
            get
            {
                return this._hasKategorieRestriction;
            }

            set
            {
                this._hasKategorieRestriction = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether has motorik restriction.
        /// Ist eine Restriktion an Motorikarten eingebaut
        /// </summary>
        public bool HasMotorikRestriction
        {
            get
            {
                return this._hasMotorikRestriction;
            }

            set
            {
                this._hasMotorikRestriction = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether has device restriction.
        /// Ist eine Restriktion an Geräte angewendet worden
        /// </summary>
        public bool HasDeviceRestriction
        {
            get
            {
                return this._hasDeviceRestriction;
            }

            set
            {
                this._hasDeviceRestriction = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether has haendische t es.
        /// Gibt es händische TEs
        /// </summary>
        public bool HasHaendischeTEs
        {
            get
            {
                return this._hasHaendischeTEs;
            }

            set
            {
                this._hasHaendischeTEs = value;
            }
        }

        /// <summary>
        /// ID der Katgorie, in welcher trainiert werden wird
        /// </summary>
        public Guid KategorieID
        {
            get
            {
                return this._kategorieID;
            }

            set
            {
                this._kategorieID = value;
            }
        }

        /// <summary>
        /// IDs der Motoriken, in welcher trainiert werden wird
        /// </summary>
        public Guid[] MotorikIDs
        {
            get
            {
                return this._motorikIDs;
            }

            set
            {
                this._motorikIDs = value;
            }
        }

        /// <summary>
        /// IDs der DeviceType
        /// </summary>
        public Guid[] DeviceIDs
        {
            get
            {
                return this._deviceIDs;
            }

            set
            {
                this._deviceIDs = value;
            }
        }

        /// <summary>
        /// Gets or sets the erlaubten TEs.
        /// Sammlung der potentiell erlaubten TEs
        /// </summary>
        public List<TrainingEinheitModel> AllowedTEs
        {
            get
            {
                return this._allowedTEs;
            }

            set
            {
                this._allowedTEs = value;
            }
        }

        /// <summary>
        /// Sammlung der TrainingsEinheiten aus dem Backup Katalog
        /// </summary>
        public List<TrainingEinheitModel> BackupTEs
        {
            get
            {
                return this._backupTEs;
            }

            set
            {
                this._backupTEs = value;
            }
        }

        /// <summary>
        /// Sammlung der TrainingsEinheiten aus dem Fund Katalog
        /// </summary>
        public List<TrainingEinheitModel> HaendischeTEs
        {
            get
            {
                return this._fundTEs;
            }

            set
            {
                if (value != null)
                {
                    // An empty or null list clears both the hand-entered units and the template,
                    // and SearchDayTrainings then copies from a null template.
                    if (value.Count > OutlineSettings.SelectWindow(107985))
                    {
                        // Hand-entered units are marked, and a template day is built from them,
                        // which every search starts from.
                        this.HasHaendischeTEs = OutlineSettings.SelectWindow(107989) != 0;
                        this._fundTEs = value;
                        this._templateDayTraining = new DialogOptions(this.HaendischeTEs);
                        this._templateDayTraining.Recalculate(OutlineSettings.SelectWindow(107993) != 0);
                        return;
                    }
                }

                this._fundTEs = null;
                this._templateDayTraining = null;
            }
        }

        /// <summary>
        /// Gets or sets the valide t es.
        /// Sammlung der valide_TrainingsEinheiten
        /// </summary>
        public List<TrainingEinheitModel> ValidTEs
        {
            get
            {
                return this._validTEs;
            }

            set
            {
                this._validTEs = value;
            }
        }

        /// <summary>
        /// Gets or sets the soll we.
        /// SollArbeitsWert expected Trainingleistung
        /// </summary>
        public double SollWE
        {
            get
            {
                return this._sollWE;
            }

            set
            {
                this._sollWE = value;
            }
        }

        /// <summary>
        /// Gets the we ueffekt.
        /// ArbeitsWertDefizit
        /// </summary>
        public double FehlendeWE
        {
            get
            {
                if (this.BestDayFit != null)
                {
                    // The deficit is the target minus the work value of the shown day; it is
                    // negative when the day exceeds the target.
                    this._weUeffekt = this.SollWE - this.BestDayFit.SummeWE;
                }
                else
                {
                    this._weUeffekt = this.SollWE;
                }

                return this._weUeffekt;
            }
        }

        /// <summary>
        /// Gets or sets the kalkulations parameter.
        /// </summary>
        public ActivityLoader CalcParameter
        {
            get
            {
                return this._calcParameter;
            }

            set
            {
                this._calcParameter = value;
            }
        }

        /// <summary>
        /// Gets or sets the day trainings.
        /// Sammlung der gefundenen DayTrainings
        /// </summary>
        public List<DialogOptions> DayTrainings
        {
            get
            {
                return this._dayTrainings;
            }

            set
            {
                this._dayTrainings = value;
            }
        }

        /// <summary>
        /// Gets or sets the wish list t es.
        /// Liste von TE, die zur Anzeige gebracht werden sollen
        /// </summary>
        public List<TrainingEinheitModel> WishListTEs
        {
            get
            {
                return this._wishListTEs;
            }

            set
            {
                this._wishListTEs = value;
            }
        }

        /// <summary>
        /// Gets or sets the wish list index.
        /// Index der aktuell angezeigten TE
        /// </summary>
        public int WishListIndex
        {
            get
            {
                return this._wishListIndex;
            }

            set
            {
                this._wishListIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets the best day fit.
        /// Der beste aufgefundene DayFit
        /// </summary>
        public DialogOptions BestDayFit
        {
            get
            {
                return this._bestDayFit;
            }

            set
            {
                this._bestDayFit = value;
            }
        }

        /// <summary>
        /// Gets the day training count.
        /// Anzahl der DayTrainings in der Liste der Vorschläge
        /// </summary>
        public int DayTrainingCount
        {
            get
            {
                if (this.DayTrainings != null)
                {
                    this._countAll = this.DayTrainings.Count;
                }
                else
                {
                    this._countAll = OutlineSettings.SelectWindow(107997);
                }

                return this._countAll;
            }
        }

        /// <summary>
        /// Gets or sets the min n.
        /// Wieviele TEs müssen minimal im DayTraining vorkommen
        /// </summary>
        public int MinN
        {
            get
            {
                return this._minN;
            }

            set
            {
                // Values at or below the bound are replaced by the fixed minimum.
                if (value > OutlineSettings.SelectWindow(108001))
                {
                    this._minN = value;
                    return;
                }

                this._minN = OutlineSettings.SelectWindow(108005);
            }
        }

        /// <summary>
        /// Gets or sets the order registry.
        /// </summary>
        public int Order
        {
            get
            {
                return this._orderRegistry;
            }

            set
            {
                // Values outside the range are replaced by the boundary values; values inside the
                // range are not stored.
                if (value < OutlineSettings.SelectWindow(108009))
                {
                    this._orderRegistry = OutlineSettings.SelectWindow(108013);
                }

                if (value > OutlineSettings.SelectWindow(108017))
                {
                    this._orderRegistry = OutlineSettings.SelectWindow(108021);
                }
            }
        }

        /// <summary>
        /// Initialisiert die Kalkulation fuer den Trainingstag.
        /// </summary>
        /// <param name="setupData">Die Kalkulationsgrundlage</param>
        /// <param name="settings">Die Trainingsvorgaben des Athleten</param>
        /// <param name="sollWE">Der Arbeitsumfang für den Trainingstag. </param>
        /// <returns>
        /// Erfolg
        /// </returns>
        public bool InitCalculation(MenuItemStack setupData, AthletPreferenceSettings settings, double sollWE)
        {
            // No calculation is set up without data, without settings, or with an invalid day; the
            // tree then keeps its earlier state.
            if (setupData == null || (settings == null || this._day < OutlineSettings.SelectWindow(108025)))
            {
                return OutlineSettings.SelectWindow(108029) != 0;
            }

            this.DayTrainings = new List<DialogOptions>();
            this.BestDayFit = new DialogOptions();

            this.SetupData = setupData;
            this.Preferences = settings;

            this.SollWE = sollWE;

            // The calculation parameters must exist before the category distribution is assigned
            // below.
            this.CalcParameter = ActivityLoader.Create(setupData);
            this.CalcParameter.SollWE = sollWE;

            this.CalcParameter.ScaleToSollWE();

            // Sammlung der potentiell erlaubten TEs
            this.AllowedTEs = setupData.FilteredTEs;
            this.BackupTEs = setupData.BackupTEs;

            // Restriktionen im Stammkatalog
            // Kategorie
            this.KategorieID = Guid.Empty;
            Guid kategorieID;
            var hasKategorieRestrictions = this.TryGetKategorieID(settings, setupData.SollVorgabe, out kategorieID);
            if (hasKategorieRestrictions)
            {
                this.KategorieID = kategorieID;

                this.CalcParameter.KategorieVerteilungDict = new LineToken(this.KategorieID, this.SollWE);
                this.HasKategorieRestriction = OutlineSettings.SelectWindow(108033) != 0;
            }

            // Motorik
            this.MotorikIDs = null;
            var motorikIDs = this.GetMotorikIDs(settings, setupData.SollVorgabe);
            // A motor-skill list that contains Guid.Empty counts as no restriction.
            if (motorikIDs != null && !motorikIDs.Contains(Guid.Empty))
            {
                this.HasMotorikRestriction = OutlineSettings.SelectWindow(108037) != 0;

                this.MotorikIDs = motorikIDs.ToArray();
            }
            else
            {
                this.HasMotorikRestriction = OutlineSettings.SelectWindow(108041) != 0;
                // Without a restriction, the athlete's general motor skills are still used for
                // scoring, but only for the two categories named in LineToken.
                if (this.KategorieID == LineToken.queryHandle || this.KategorieID == LineToken.colorToken)
                {
                    if (settings.MotorikIDs != null)
                    {
                        this.MotorikIDs = settings.MotorikIDs.ToArray();
                    }
                }
            }

            // Geräte
            this.DeviceIDs = null;
            var deviceTypeIDs = this.GetDeviceIDs(settings, setupData.SollVorgabe);
            if (deviceTypeIDs != null && !deviceTypeIDs.Contains(Guid.Empty))
            {
                this.HasDeviceRestriction = OutlineSettings.SelectWindow(108045) != 0;

                this.DeviceIDs = deviceTypeIDs.ToArray();
            }
            else
            {
                this.HasDeviceRestriction = OutlineSettings.SelectWindow(108049) != 0;
                // Without a device restriction, the athlete's general devices are still stored,
                // but ApplyDeviceRestriction applies them only when HasDeviceRestriction is set.
                if (settings.GeräteIDs != null)
                {
                    this.DeviceIDs = settings.GeräteIDs.ToArray();
                }
            }

            // Belastungsstufe
            int loadStage;
            if (this.TryGetBelastungsstufe(settings, setupData.SollVorgabe, out loadStage))
            {
                this._hasLoadStage = OutlineSettings.SelectWindow(108053) != 0;

                this._loadStage = loadStage;
            }
            else
            {
                this._hasLoadStage = OutlineSettings.SelectWindow(108057) != 0;

                this._loadStage = OutlineSettings.SelectWindow(108061);
            }

            // The order must be computed after all restriction flags are set, because
            // DetermineOrder reads them.
            this._orderRegistry = this.DetermineOrder();
            return OutlineSettings.SelectWindow(108065) != 0;
        }

        /// <summary>
        /// Verwalte die Restriktionen anhand der Geräte
        /// </summary>
        /// <param name="settings">Die Athletenvorgaben.</param>
        /// <param name="dayDescription">The day description.</param>
        /// <returns>Null - wenn nicht gefunden.</returns>
        private IReadOnlyCollection<Guid> GetDeviceIDs(AthletPreferenceSettings settings, SollTrainingsVorgabeModel dayDescription)
        {
            if (dayDescription.GerätIDs != null)
            {
                IReadOnlyCollection<Guid> deviceTypeIDs;
                // The day index is shifted and wrapped into DayOfWeek so the per-weekday
                // dictionary of the training plan can be read. The plan is checked first, and the
                // athlete's own settings are the fallback.
                if (dayDescription.GerätIDs.TryGetValue(
                           (DayOfWeek)((this._day + OutlineSettings.SelectWindow(108069)) % OutlineSettings.SelectWindow(108073)),
                           out deviceTypeIDs)
                    && deviceTypeIDs != null)
                {
                    // An empty list, or one that contains Guid.Empty, means "no restriction" in
                    // the plan and falls through to the athlete's settings.
                    if (deviceTypeIDs.Any())
                    {
                        if (!deviceTypeIDs.Contains(Guid.Empty))
                        {
                            // Ggf die Restriktionen der Geräte anwenden
                            return deviceTypeIDs;
                        }
                    }
                }
            }

            // The athlete's lists are indexed by day, so a list shorter than _day + 1 yields no
            // restriction.
            if (settings.TrainingDaysGeräte != null && settings.TrainingDaysGeräte.Count > this._day)
            {
                if (settings.TrainingDaysGeräte[this._day] != null)
                {
                    return settings.TrainingDaysGeräte[this._day];
                }
            }

            return null;
        }

        /// <summary>
        /// Ermittelt die Belastungsstufe des Tages.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <param name="dayDescription">The day description.</param>
        /// <param name="value">The belastungsstufe.</param>
        /// <returns>
        /// Die Belastungsstufe ist bekannt
        /// </returns>
        private bool TryGetBelastungsstufe(AthletPreferenceSettings settings, SollTrainingsVorgabeModel dayDescription, out int value)
        {
            // zunächst die Sollbelastung aus den WB ermitteln
            if (dayDescription.Belastungsstufe != null)
            {
                int loadStage;

                // 1.) Wochentagsspezifisch in der Trainingsvorgabe
                if (dayDescription.Belastungsstufe.TryGetValue(
                           (DayOfWeek)((this._day + OutlineSettings.SelectWindow(108077)) % OutlineSettings.SelectWindow(108081)),
                           out loadStage))
                {
                    value = loadStage;
                    return OutlineSettings.SelectWindow(108085) != 0;
                }
            }

            // 2.) In den Athletenvorgaben
            if (settings.TrainingDaysBelastungsstufen != null)
            {
                if (settings.TrainingDaysBelastungsstufen.Count > this._day)
                {
                    value = settings.TrainingDaysBelastungsstufen[this._day];
                    return OutlineSettings.SelectWindow(108089) != 0;
                }
            }

            // 3.) Standardwert
            value = OutlineSettings.SelectWindow(108093);
            return OutlineSettings.SelectWindow(108097) != 0;
        }

        /// <summary>
        /// Verwalte die Restriktionen anhand der Motorikarten
        /// </summary>
        /// <param name="settings">Die Athletenvorgaben.</param>
        /// <param name="trainingsVorgabe">Die Trainingsvorgabe.</param>
        /// <returns>Null - wenn nicht gefunden.</returns>
        private IReadOnlyCollection<Guid> GetMotorikIDs(AthletPreferenceSettings settings, SollTrainingsVorgabeModel trainingsVorgabe)
        {
            if (trainingsVorgabe.MotorikIDs != null)
            {
                IReadOnlyCollection<Guid> motorikIDs;
                if (trainingsVorgabe.MotorikIDs.TryGetValue(
                           (DayOfWeek)((this._day + OutlineSettings.SelectWindow(108101)) % OutlineSettings.SelectWindow(108105)),
                           out motorikIDs)
                    && motorikIDs != null)
                {
                    if (motorikIDs.Any())
                    {
                        if (!motorikIDs.Contains(Guid.Empty))
                        {
                            // Ggf die Restriktions der Motoriken anwenden
                            return motorikIDs;
                        }
                    }
                }
            }

            if (settings.TrainingDaysMotoriken != null)
            {
                if (settings.TrainingDaysMotoriken.Count > this._day)
                {
                    if (settings.TrainingDaysMotoriken[this._day] != null)
                    {
                        return settings.TrainingDaysMotoriken[this._day];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Verwalte die Restriktionen anhand der Kategorien
        /// </summary>
        /// <param name="settings">Die Athletenvorgaben.</param>
        /// <param name="trainingsVorgabe">Die Trainingsvorgabe.</param>
        /// <param name="kategorieID">Die Kategorie-ID.</param>
        /// <returns>Die Kategorie-ID ist bekannt</returns>
        private bool TryGetKategorieID(AthletPreferenceSettings settings, SollTrainingsVorgabeModel trainingsVorgabe, out Guid kategorieID)
        {
            if (trainingsVorgabe.KategorieIDs != null)
            {
                IReadOnlyCollection<Guid> kategorieIDs;
                if (trainingsVorgabe.KategorieIDs.TryGetValue(
                           (DayOfWeek)((this._day + OutlineSettings.SelectWindow(108109)) % OutlineSettings.SelectWindow(108113)),
                           out kategorieIDs) && kategorieIDs != null)
                {
                    if (kategorieIDs.Any())
                    {
                        if (!kategorieIDs.Contains(Guid.Empty))
                        {
                            // Die durch die zu verwendende Kategorie einschraenken
                            kategorieID = kategorieIDs.First();
                            return OutlineSettings.SelectWindow(108117) != 0;
                        }
                    }
                }
            }

            if (settings.TrainingDaysKategorien != null)
            {
                if (settings.TrainingDaysKategorien.Count > this._day)
                {
                    // A null or empty entry for the day yields no category restriction.
                    if (settings.TrainingDaysKategorien[this._day] != null
                        && settings.TrainingDaysKategorien[this._day].Any()
                        && settings.TrainingDaysKategorien[this._day].First() != Guid.Empty)
                    {
                        kategorieID = settings.TrainingDaysKategorien[this._day].First();
                        return OutlineSettings.SelectWindow(108121) != 0;
                    }
                }
            }

            kategorieID = Guid.Empty;
            return OutlineSettings.SelectWindow(108125) != 0;
        }

        /// <summary>
        /// Erzeugt ein DayTraining fuer die weitere Kalkulation.
        /// </summary>
        public void CreateDayTraining()
        {
            this.DayTrainings = new List<DialogOptions>();

            if (this._templateDayTraining != null)
            {
                // BestDayFit is a copy of the template, so changes to it leave the template
                // untouched.
                this.BestDayFit = new DialogOptions(this._templateDayTraining);
            }
            else
            {
                this.BestDayFit = new DialogOptions();
            }

            this.propStoreCount = OutlineSettings.SelectWindow(108129);

            this.DayTrainings.Add(this.BestDayFit);
        }

        /// <summary>
        /// In dieser Stufe werden die in Frage kommenden TEs ermittelt.
        /// </summary>
        public void DetermineValidTEs()
        {
            List<TrainingEinheitModel> backupTEs = null;
            if (this.HasKategorieRestriction)
            {
                if (this.HasMotorikRestriction)
                {
                    // Zunaechst die erste Liste aufbauen
                    this.ValidTEs = this.FilterByMotorik(this.FilterByKategorie(this.AllowedTEs, OutlineSettings.UncheckContext(108133)), OutlineSettings.UncheckContext(108141));
                    // If the category and motor-skill filter leaves too few units, units from the
                    // backup catalogue are added and carry PenaltyBackupKatalog, which
                    // EvaluateTE adds to their score.
                    if (this.ValidTEs.Count < OutlineSettings.SelectWindow(108149))
                    {
                        backupTEs = this.FilterByMotorik(this.FilterByKategorie(this.BackupTEs, OutlineSettings.UncheckContext(108153)), OutlineSettings.UncheckContext(108161));
                        foreach (var x in backupTEs)
                        {
                            x.PenaltyBackupKatalog = OutlineSettings.UncheckContext(108169);
                        }

                        this.ValidTEs.AddRange(backupTEs);
                    }

                    // If still too few, the motor-skill filter is dropped and units that match the
                    // category alone are added, so some units may appear twice in ValidTEs.
                    if (this.ValidTEs.Count < OutlineSettings.SelectWindow(108177))
                    {
                        backupTEs = this.FilterByKategorie(this.AllowedTEs, OutlineSettings.UncheckContext(108181));
                        if (backupTEs.Count > OutlineSettings.SelectWindow(108189))
                        {
                            this.ValidTEs.AddRange(backupTEs);
                        }
                    }
                }
            }

            // Only one of the three branches can rebuild ValidTEs; with neither a category nor a
            // motor-skill restriction, ValidTEs is left as it was, or taken from AllowedTEs when
            // it has not been built yet.
            if (this.HasKategorieRestriction && !this.HasMotorikRestriction)
            {
                // Zunaechst die erste Liste aufbauen
                this.ValidTEs = this.FilterByKategorie(this.AllowedTEs, OutlineSettings.UncheckContext(108193));
                if (this.ValidTEs.Count < OutlineSettings.SelectWindow(108201))
                {
                    backupTEs = this.FilterByKategorie(this.BackupTEs, OutlineSettings.UncheckContext(108205));
                    foreach (var x in backupTEs)
                    {
                        x.PenaltyBackupKatalog = OutlineSettings.UncheckContext(108213);
                    }

                    this.ValidTEs.AddRange(backupTEs);
                }

                if (this.ValidTEs.Count < OutlineSettings.SelectWindow(108221))
                {
                    backupTEs = this.FilterByKategorie(this.AllowedTEs, OutlineSettings.UncheckContext(108225));
                    if (backupTEs.Count > OutlineSettings.SelectWindow(108233))
                    {
                        this.ValidTEs.AddRange(backupTEs);
                    }
                }
            }

            if (this.HasMotorikRestriction)
            {
                if (!this.HasKategorieRestriction)
                {
                    // Zunaechst die erste Liste aufbauen
                    this.ValidTEs = this.FilterByMotorik(this.AllowedTEs, OutlineSettings.UncheckContext(108237));
                    if (this.ValidTEs.Count < OutlineSettings.SelectWindow(108245))
                    {
                        backupTEs = this.FilterByMotorik(this.BackupTEs, OutlineSettings.UncheckContext(108249));
                        foreach (var x in backupTEs)
                        {
                            x.PenaltyBackupKatalog = OutlineSettings.UncheckContext(108257);
                        }

                        this.ValidTEs.AddRange(backupTEs);
                    }

                    if (this.ValidTEs.Count < OutlineSettings.SelectWindow(108265))
                    {
                        backupTEs = this.FilterByMotorik(this.AllowedTEs, OutlineSettings.UncheckContext(108269));
                        if (backupTEs.Count > OutlineSettings.SelectWindow(108277))
                        {
                            this.ValidTEs.AddRange(backupTEs);
                        }
                    }
                }
            }

            if (!this.HasKategorieRestriction && !this.HasMotorikRestriction && this.ValidTEs == null)
            {
                this.ValidTEs = this.AllowedTEs != null
                    ? new List<TrainingEinheitModel>(this.AllowedTEs)
                    : new List<TrainingEinheitModel>();
            }

            // backupTEs holds only the last fallback list, so UsesAlternativKatalog is set when
            // that list is non-empty, whichever fallback produced it.
            if (backupTEs != null)
            {
                if (backupTEs.Count > OutlineSettings.SelectWindow(108281))
                {
                    this.UsesAlternativKatalog = OutlineSettings.SelectWindow(108285) != 0;
                }
            }
        }

        /// <summary>
        /// Sucht TagesTraining-Vorschläge aus den gueltigen TEs.
        /// </summary>
        /// <param name="n">Die Ebene der Suche.</param>
        /// <returns>True - wenn die Suche durchgefuehrt wurde, sonst FALSE.</returns>
        public bool SearchDayTrainings(int n)
        {
            if (!this.IsPlanable || this.CalcParameter == null)
            {
                return OutlineSettings.SelectWindow(108289) != 0;
            }

            if (this.DayTrainings == null)
            {
                this.DayTrainings = new List<DialogOptions>();
            }

            if (this.BestDayFit == null)
            {
                this.BestDayFit = new DialogOptions();
                this.propStoreCount = OutlineSettings.SelectWindow(108293);
                this.DayTrainings.Add(this.BestDayFit);
            }

            // The search only runs for a valid order (Order) and only while the search
            // level n does not exceed this day's index.
            if (this.Order < OutlineSettings.SelectWindow(108297) || n > this._day)
            {
                return OutlineSettings.SelectWindow(108301) != 0;
            }

            // When the current best day already meets or exceeds the target work value within the
            // threshold, no search is started and DayTrainings is left unchanged.
            if (this._sollWE - this.BestDayFit.SummeWE < OutlineSettings.UncheckContext(108305))
            {
                return OutlineSettings.SelectWindow(108313) != 0;
            }

            this.DetermineValidTEs();

            var server = new ServerTree
            {
                MaxSize = OutlineSettings.SelectWindow(108317)
            };

            // ExceedsMaxWE removes every unit whose work value exceeds CalcParameter.MaxWE, so
            // neither the first level nor any later expansion can contain a single unit that alone
            // overshoots the maximum.
            this.ValidTEs.RemoveAll(this.ExceedsMaxWE);

            DialogOptions djTraining = null;

            foreach (var item in this.ValidTEs)
            {
                // Every first-level candidate starts as a copy of the template built from
                // HaendischeTEs, so any hand-entered units are carried into each suggestion.
                djTraining = new DialogOptions(this._templateDayTraining);

                // Einfuegen des Trainings
                if (!djTraining.IsNewBasisEinheit(item))
                {
                    djTraining.Add(item);
                    djTraining.Recalculate(OutlineSettings.SelectWindow(108321) != 0);
                    djTraining.Penalty = this.EvaluateDayTraining(djTraining, this.CalcParameter);

                    server.Insert(djTraining);
                }
            }

            server.RemoveDuplicates();

            if (server.FirstNode != null)
            {
                var more = OutlineSettings.SelectWindow(108325) != 0;
                var lvl = OutlineSettings.SelectWindow(108329);

                // das ist das Abbruchkriterium, nichts wesentliches gebildet
                var weGrenze = Math.Min(OutlineSettings.UncheckContext(108333) * this._sollWE, OutlineSettings.UncheckContext(108341));
                var distance = server.FirstNode.Penalty;
                // Three conditions bound the expansion: the score must still improve, the best day
                // must stay below weGrenze, and lvl must stay under its cap, so the number of
                // levels is bounded even when scores keep falling.
                while (
                    more
                    && server.FirstNode.SummeWE < weGrenze
                    && lvl < OutlineSettings.SelectWindow(108357))
                {
                    // Every unit in ValidTEs is tried against every candidate that SortEmulator
                    // returns, so the work per level is the candidate count times ValidTEs.Count;
                    // a large ValidTEs list makes each level expensive.
                    foreach (var actual in server.GetNodes())
                    {
                        foreach (var item in this.ValidTEs)
                        {
                            // Einfuegen des Trainings
                            var newTrainingToSolve = new DialogOptions(actual);
                            // Contains is asked on the original candidate (actual), not on
                            // the copy, so the test and the insertion see the same starting state.
                            if (!actual.Contains(item))
                            {
                                newTrainingToSolve.Add(item);
                                newTrainingToSolve.Recalculate(OutlineSettings.SelectWindow(108349) != 0);
                                newTrainingToSolve.Penalty = this.EvaluateDayTraining(newTrainingToSolve, this.CalcParameter);
                                var add = server.Insert(newTrainingToSolve);
                            }
                        }
                    }

                    server.RemoveDuplicates();
                    // The search continues only while the best score (DetachDrive) keeps falling;
                    // when a level brings no improvement over the previous best, more becomes
                    // false and the loop ends.
                    more = distance > server.FirstNode.Penalty;
                    distance = server.FirstNode.Penalty;
                    lvl += OutlineSettings.SelectWindow(108353);
                }
            }

            // GetFirstNodes receives _minN directly, not the MinN property, so the minimum is
            // whatever the field holds, including a value set through the constructor.
            this.DayTrainings = server.GetFirstNodes(this._minN);
            if (this.DayTrainings != null && this.DayTrainings.Count > OutlineSettings.SelectWindow(108361))
            {
                this.BestDayFit = this.DayTrainings.First();
            }
            else
            {
                this.BestDayFit = new DialogOptions();
            }

            this.propStoreCount = OutlineSettings.SelectWindow(108365);

            return OutlineSettings.SelectWindow(108369) != 0;
        }

        /// <summary>
        /// Ermittelt die Liste der vorzuschlagenden TEs.
        /// </summary>
        /// <param name="n">Die Ebene der Suche.</param>
        /// <returns>True - wenn die Wunschliste gebildet wurde, sonst FALSE.</returns>
        public bool BuildWishList(int n)
        {
            this.WishListTEs = new List<TrainingEinheitModel>();

            if (this.Order < OutlineSettings.SelectWindow(108373) || n > this._day)
            {
                return OutlineSettings.SelectWindow(108377) != 0;
            }

            this.DetermineValidTEs();

            if (this.BestDayFit != null)
            {
                if (this.BestDayFit.Einheiten != null)
                {
                    if (this.BestDayFit.Einheiten.Count > OutlineSettings.SelectWindow(108381))
                    {
                        // The wish list is not built when the best day already covers the target
                        // work value within the threshold.
                        if (this.CalcParameter.SollWE - this.BestDayFit.SummeWE < OutlineSettings.UncheckContext(108385))
                        {
                            return OutlineSettings.SelectWindow(108393) != 0;
                        }

                        foreach (var te in this.ValidTEs)
                        {
                            // If any valid unit is reported by IsNewBasisEinheit on the best day, the
                            // method returns without a wish list.
                            if (this.BestDayFit.IsNewBasisEinheit(te))
                            {
                                return OutlineSettings.SelectWindow(108397) != 0;
                            }
                        }
                    }
                }
            }

            List<KeyValuePair<double, TrainingEinheitModel>> teSelect =
                new List<KeyValuePair<double, TrainingEinheitModel>>();

            if (this.ValidTEs != null)
            {
                if (this.ValidTEs.Count > OutlineSettings.SelectWindow(108401))
                {
                    foreach (var te in this.ValidTEs)
                    {
                        var erg = this.EvaluateTE(te);
                        var x = new KeyValuePair<double, TrainingEinheitModel>(erg, te);
                        teSelect.Add(x);
                    }

                    // Lower scores are better, so after the ascending sort the best units come
                    // first and the list is cut to count.
                    teSelect = teSelect.OrderBy(pair => pair.Key).ToList();
                }
            }

            var count = teSelect.Count();
            if (count > OutlineSettings.SelectWindow(108405))
            {
                count = OutlineSettings.SelectWindow(108409);
            }

            int i = OutlineSettings.SelectWindow(108413);
            // Units whose score reaches the limit are never offered, and the loop stops at the
            // first such entry because the list is sorted.
            while (i < count && teSelect[i].Key < OutlineSettings.UncheckContext(108421))
            {
                // A copy of the unit is taken, so setting PenaltyGeneral leaves the entry in
                // ValidTEs untouched.
                TrainingEinheitModel model = new TrainingEinheitModel(teSelect[i].Value);
                model.PenaltyGeneral = teSelect[i].Key;
                this.WishListTEs.Add(model);
                i = i + OutlineSettings.SelectWindow(108417);
            }
            return OutlineSettings.SelectWindow(108429) != 0;
        }

        /// <summary>
        /// Handelt die Anwendung der Geraete an.
        /// </summary>
        /// <param name="item">Das Item.</param>
        /// <returns><c>true</c> - wenn Aenderungen vorgenommen wurden.</returns>
        public bool ApplyDeviceRestriction(DialogOptions item)
        {
            if (item == null || (item.Einheiten == null || item.Einheiten.Count < OutlineSettings.SelectWindow(108433)))
            {
                return OutlineSettings.SelectWindow(108437) != 0;
            }

            List<Guid> deviceIDs = null;
            if (this.DeviceIDs != null)
            {
                deviceIDs = this.DeviceIDs.ToList();
            }

            item.BatchBuildControl = this._day;

            bool bres = OutlineSettings.SelectWindow(108441) != 0;

            if (this.HasDeviceRestriction && deviceIDs != null)
            {
                // Only units that are calculated, modifiable and not departed have their device
                // changed.
                foreach (TrainingEinheitModel teModel in item.Einheiten)
                {
                    if (teModel != null && teModel.Berechnet)
                    {
                        if (teModel.ModifyAble && !teModel.Departed)
                        {
                            // changeDeviceTo runs before the OR, so it is called for every unit
                            // even after an earlier change.
                            bres = teModel.changeDeviceTo(deviceIDs) || bres;
                        }
                    }
                }
            }

            return bres;
        }

        /// <summary>
        /// Determinieren des besten DayTraining.
        /// </summary>
        /// <param name="alternatives">Die Alternativen ueber die gesucht wird.</param>
        /// <param name="day">Der aktuell zu verwendende Tag der Woche.</param>
        /// <returns>Die TE des besten Vorschlags oder Null.</returns>
        public TrainingEinheitModel FindBestTE(List<TrainingEinheitModel> alternatives, int day)
        {
            if (day > this.Day)
            {
                return null;
            }

            if (alternatives == null || alternatives.Count < OutlineSettings.SelectWindow(108445))
            {
                return null;
            }

            if (!this.IsPlanable)
            {
                return null;
            }

            if (this.DayTrainings == null)
            {
                this.DayTrainings = new List<DialogOptions>();
            }

            if (this.BestDayFit == null)
            {
                this.BestDayFit = new DialogOptions();
            }

            var server = new ServerTree
            {
                MaxSize = OutlineSettings.SelectWindow(108449)
            };

            for (int lvl = OutlineSettings.SelectWindow(108453); lvl < alternatives.Count; lvl += OutlineSettings.SelectWindow(108461))
            {
                var te = alternatives[lvl];

                DialogOptions actual = null;
                // Each alternative is tried on a copy of BestDayFit, so the current best day
                // itself is never changed while candidates are compared.
                actual = new DialogOptions(this.BestDayFit);

                // Einfuegen des Trainings
                if (!actual.Contains(te))
                {
                    actual.Add(te);
                    actual.Recalculate(OutlineSettings.SelectWindow(108457) != 0);
                    // The loop index is stored on the candidate so that the winner can later be
                    // resolved to alternatives[index].
                    actual.BatchBuildControl = lvl;
                    actual.Penalty = this.EvaluateDayTraining(actual, this.CalcParameter);

                    var lastIcon = server.Insert(actual);
                }
            }

            var version = server.RemoveDuplicates();

            if (server.FirstNode == null)
            {
                return null;
            }

            // Etwas gefunden
            this.BestDayFit = server.FirstNode;
            this.propStoreCount = OutlineSettings.SelectWindow(108465);

            this.DayTrainings = server.GetFirstNodes(this.MinN);
            // BatchBuildControl was set to the loop index when each candidate was built, so it
            // maps the winning DialogOptions back to its position in alternatives; this holds only
            // while the server returns candidates built in this call.
            var actual2 = alternatives[server.FirstNode.BatchBuildControl];

            return actual2;
        }

        /// <summary>
        /// Weiterschalten zum naechsten DayTraining.
        /// </summary>
        /// <returns>
        /// <c>true</c> - wenn das naechste DayTraining gefunden wurde.
        /// </returns>
        public bool MoveToNextDayTraining()
        {
            if (this.DayTrainings == null || this.DayTrainings.Count < OutlineSettings.SelectWindow(108469))
            {
                return OutlineSettings.SelectWindow(108473) != 0;
            }

            // Moves forward only while a next entry exists; at the last entry it stays put and
            // returns false.
            if (this.propStoreCount < this.DayTrainings.Count - OutlineSettings.SelectWindow(108477))
            {
                this.propStoreCount = this.propStoreCount + OutlineSettings.SelectWindow(108481);
                this.BestDayFit = this.DayTrainings[this.propStoreCount];

                return OutlineSettings.SelectWindow(108485) != 0;
            }

            return OutlineSettings.SelectWindow(108489) != 0;
        }

        /// <summary>
        /// Zurueck zum ersten DayTraining.
        /// </summary>
        /// <returns>
        /// <c>true</c> - wenn das erste DayTraining gefunden wurde. Sollte in der Regel der Fall sein.
        /// </returns>
        public bool MoveToFirstDayTraining()
        {
            if (this.DayTrainings == null || this.DayTrainings.Count < OutlineSettings.SelectWindow(108493))
            {
                return OutlineSettings.SelectWindow(108497) != 0;
            }

            this.propStoreCount = OutlineSettings.SelectWindow(108501);
            this.BestDayFit = this.DayTrainings[this.propStoreCount];

            return OutlineSettings.SelectWindow(108505) != 0;
        }

        /// <summary>
        /// Generiert die day trainings.
        /// </summary>
        public void GenerateDayTrainings()
        {
            this.DayTrainings = new List<DialogOptions>();
            if (this.BestDayFit != null)
            {
                this.DayTrainings.Add(this.BestDayFit);
            }

            this.propStoreCount = OutlineSettings.SelectWindow(108509);
        }

        #region << private >>

        /// <summary>
        /// Filtert die TEs anhand der Motorikarten.
        /// </summary>
        /// <param name="normierterEintrag">Die zu filternden TEs.</param>
        /// <param name="prozent">Mindestanteil der Motorikarten.</param>
        /// <returns>Die gefilterten TEs.</returns>
        private List<TrainingEinheitModel> FilterByMotorik(List<TrainingEinheitModel> normierterEintrag, double prozent = 0.45)
        {
            var result = new List<TrainingEinheitModel>();

            if (normierterEintrag == null || normierterEintrag.Count < OutlineSettings.SelectWindow(108513))
            {
                return result;
            }

            foreach (TrainingEinheitModel item in normierterEintrag)
            {
                // With no motor-skill restriction, every unit passes, including null entries.
                if (this.MotorikIDs == null || this.MotorikIDs.Length < OutlineSettings.SelectWindow(108517))
                {
                    result.Add(item);
                }
                else if (item != null)
                {
                    if (item.WertEinheit > OutlineSettings.UncheckContext(108521))
                    {
                        if (item.MotorikDict != null)
                        {
                            // Summe der Anteile der MotorikIDs
                            var mGesanmt = OutlineSettings.UncheckContext(108529);

                            // Example: with WertEinheit 100 and prozent 0.45, the summed share of
                            // the requested motor skills must exceed 45 for the unit to pass.
                            var tSumme = item.WertEinheit * prozent;
                            foreach (var id in this.MotorikIDs)
                            {
                                if (item.MotorikDict.ContainsKey(id))
                                {
                                    mGesanmt += item.MotorikDict[id];
                                }
                            }

                            if (mGesanmt > tSumme)
                            {
                                result.Add(item);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Filtert die TEs anhand der Kategorie.
        /// </summary>
        /// <param name="normierterEintrag">Die zu filternden TEs.</param>
        /// <param name="prozent">Mindestanteil der Kategorie.</param>
        /// <returns>Die gefilterten TEs.</returns>
        private List<TrainingEinheitModel> FilterByKategorie(List<TrainingEinheitModel> normierterEintrag, double prozent = 0.6)
        {
            var result = new List<TrainingEinheitModel>();

            if (normierterEintrag == null || normierterEintrag.Count < OutlineSettings.SelectWindow(108545))
            {
                return result;
            }

            foreach (TrainingEinheitModel item in normierterEintrag)
            {
                if (item != null)
                {
                    if (item.WertEinheit > OutlineSettings.UncheckContext(108549))
                    {
                        if (item.KategorieIDDict != null)
                        {
                            // Example: with WertEinheit 50 and prozent 0.6, the unit's share in
                            // the day's category must exceed 30.
                            var tSumme = item.WertEinheit * prozent;

                            // Units that carry no entry for KategorieID are dropped, so with no
                            // category restriction (Guid.Empty) the result depends on whether
                            // units list that key.
                            if (item.KategorieIDDict.ContainsKey(this.KategorieID))
                            {
                                if (item.KategorieIDDict[this.KategorieID] > tSumme)
                                {
                                    result.Add(item);
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Bewertet ein DayTraining.
        /// Ermittelt die Leistungen fuer die Oberziele.
        /// </summary>
        /// <param name="item">Das zu analysierende Objekt.</param>
        /// <param name="calcParameter">Die beschreibenden Parameter.</param>
        /// <returns>Der kalkulierte Wert.</returns>
        private double EvaluateDayTraining(DialogOptions item, ActivityLoader calcParameter)
        {
            if (item == null || (item.Einheiten == null || (item.Einheiten.Count < OutlineSettings.SelectWindow(108557) || (item.SummeWE < OutlineSettings.UncheckContext(108561) || calcParameter == null || this.SollWE <= OutlineSettings.UncheckContext(108569)))))
            {
                return OutlineSettings.UncheckContext(108577);
            }

            var wert = OutlineSettings.UncheckContext(108585);

            // Trainings sind zu kurz
            if (item.SummeWE < OutlineSettings.UncheckContext(108593))
            {
                wert = OutlineSettings.UncheckContext(108601);
            }

            // Eigentliche Leistung in WE
            if (item.SummeWE > calcParameter.SollWE)
            {
                wert = OutlineSettings.UncheckContext(108609);
            }

            // gemessen am Maximum
            if (item.SummeWE > calcParameter.MaxWE)
            {
                wert = wert + OutlineSettings.UncheckContext(108617);
            }

            // Anteil der Motorikarten
            double asAnteil = OutlineSettings.UncheckContext(108625);
            var kSum = OutlineSettings.UncheckContext(108633);

            if (this.MotorikIDs != null && this.MotorikIDs.Length != 0)
            {
                foreach (var id in this.MotorikIDs)
                {
                    if (item.MotorikDict.ContainsKey(id))
                    {
                        kSum += item.MotorikDict[id];
                    }
                }

                // asAnteil is the share of the day's work that falls outside the requested motor
                // skills: with SummeWE 80 and kSum 60 it is 0.25. Smaller is better.
                asAnteil = (item.SummeWE - kSum) / item.SummeWE;
            }

            // Analyse der Verteilung im Verhaeltnis zu der geforderten Struktur
            // - Kategorieverteilung
            var kategorieVerteilung = OutlineSettings.UncheckContext(108649);

            var kvd = new LineToken(item.KatVerteilung);

            var ziel = new LineToken(this.KategorieID, calcParameter.SollWE);
            ziel.Subtract(kvd);

            // The category deviation is normalised by the day's total work value, so days of
            // different size stay comparable.
            kategorieVerteilung = ziel.Magnitude() / item.SummeWE;

            // - Widerstandsverteilung
            var verteilung = item.Verteilung.Distance(calcParameter.WiderstandsVerteilung, OutlineSettings.SelectWindow(108657) != 0) / item.SummeWE;

            // Gesamt
            wert = wert + verteilung;

            wert = wert + (item.SumPenaltyBackupKatalog(OutlineSettings.SelectWindow(108661) != 0) * OutlineSettings.UncheckContext(108665));

            // The order value decides how the motor-skill share and the category deviation are
            // weighted in the final score.
            if (this.Order == OutlineSettings.SelectWindow(108673))
            {
                return wert + asAnteil;
            }

            if (this.Order == OutlineSettings.SelectWindow(108677))
            {
                return wert + kategorieVerteilung + (asAnteil / OutlineSettings.UncheckContext(108681));
            }

            if (this.Order == OutlineSettings.SelectWindow(108689))
            {
                return wert + ((asAnteil + kategorieVerteilung) * OutlineSettings.UncheckContext(108693));
            }

            return wert + ((asAnteil + kategorieVerteilung) / OutlineSettings.UncheckContext(108701));
        }

        /// <summary>
        /// Bewertet eine TrainingEinheit.
        /// Ermittelt die Leistungen fuer die Oberziele.
        /// </summary>
        /// <param name="item">Das zu analysierende Objekt.</param>
        /// <returns>Der kalkulierte Wert.</returns>
        public double EvaluateTE(TrainingEinheitModel item)
        {
            if (item == null || (item.WertEinheit < OutlineSettings.UncheckContext(108709) || (this.CalcParameter == null || this.SollWE <= OutlineSettings.UncheckContext(108717))))
            {
                return OutlineSettings.UncheckContext(108725);
            }

            var wert = OutlineSettings.UncheckContext(108733);
            var diff = this.CalcParameter.SollWE - item.WertEinheit;

            // - vernachlaessigbare Leistung
            if (item.WertEinheit < OutlineSettings.UncheckContext(108741))
            {
                wert = OutlineSettings.UncheckContext(108749) + Math.Abs(diff);
            }

            // - zu wenig Leistung
            if (item.WertEinheit < OutlineSettings.UncheckContext(108757) * this.CalcParameter.SollWE)
            {
                wert = OutlineSettings.UncheckContext(108765) * diff;
            }

            // - zu große Leistung
            if (item.WertEinheit > this.CalcParameter.SollWE)
            {
                wert = OutlineSettings.UncheckContext(108773) + Math.Abs(diff);
            }

            if (item.WertEinheit > this.CalcParameter.MaxWE)
            {
                wert = OutlineSettings.UncheckContext(108781) + Math.Abs(diff);
            }

            // Mit welchem Anteil trifft das Sollmotorik
            double asAnteil = OutlineSettings.UncheckContext(108789);
            var kSum = OutlineSettings.UncheckContext(108797);

            if (this.MotorikIDs != null && this.MotorikIDs.Length != 0)
            {
                foreach (var id in this.MotorikIDs)
                {
                    // MotorikDict is read without a null check here, unlike in FilterByMotorik.
                    if (item.MotorikDict.ContainsKey(id))
                    {
                        kSum += item.MotorikDict[id];
                    }
                }

                // Example: WertEinheit 40 with 30 in the requested motor skills gives asAnteil
                // 0.25.
                asAnteil = (item.WertEinheit - kSum) / item.WertEinheit;
            }

            // - Kategorieverteilung
            var kategorieVerteilung = OutlineSettings.UncheckContext(108813);

            var kvd = new LineToken(item.KategorieIDDict);

            var ziel = new LineToken(this.CalcParameter.KategorieVerteilungDict);

            ziel.Subtract(kvd);

            kategorieVerteilung = ziel.Magnitude();

            // The category term is only penalised when the remaining deficit is more negative than
            // the set fraction of the target work value; otherwise it gets the fixed value.
            if (ziel.HideSolution < -this.CalcParameter.SollWE * OutlineSettings.UncheckContext(108821))
            {
                kategorieVerteilung = OutlineSettings.UncheckContext(108829) + Math.Abs(ziel.HideSolution);
            }
            else
            {
                kategorieVerteilung = OutlineSettings.UncheckContext(108837);
            }

            // - Widerstandsverteilung der TE
            var trainingWdVertMod = new DirectoryService(item.Verteilung);

            // - Nominale Widerstandsverteilung
            var nominalWdVertMod = new DirectoryService(this.CalcParameter.WiderstandsVerteilung);

            var erg = nominalWdVertMod.Subtract(trainingWdVertMod);

            var verteilung = trainingWdVertMod.Distance(this.CalcParameter.WiderstandsVerteilung, OutlineSettings.SelectWindow(108845) != 0) / item.WertEinheit;

            // The same rule applies to the resistance distribution: only a deficit below the
            // fraction of SollWE raises the term.
            if (nominalWdVertMod.SumNegative < -this.CalcParameter.SollWE * OutlineSettings.UncheckContext(108849))
            {
                verteilung = OutlineSettings.UncheckContext(108857) + Math.Abs(nominalWdVertMod.SumNegative);
            }
            else
            {
                verteilung = OutlineSettings.UncheckContext(108865);
            }

            wert = wert + verteilung;

            // penalty eines gefundenen Backup-Katalog-Eintrags
            wert = wert + (item.PenaltyBackupKatalog * OutlineSettings.UncheckContext(108873));

            // je nach Einstellung:
            if (this.Order == OutlineSettings.SelectWindow(108881))
            {
                return wert + (OutlineSettings.UncheckContext(108885) * asAnteil);
            }

            if (this.Order == OutlineSettings.SelectWindow(108893))
            {
                return wert + (OutlineSettings.UncheckContext(108897) * kategorieVerteilung) + (asAnteil / OutlineSettings.UncheckContext(108905));
            }

            if (this.Order == OutlineSettings.SelectWindow(108913))
            {
                return wert + ((kategorieVerteilung + asAnteil) * OutlineSettings.UncheckContext(108917));
            }

            return wert + ((kategorieVerteilung + asAnteil) / OutlineSettings.UncheckContext(108925));
        }

        /// <summary>
        /// Selection des aktuell angezeigten TE.
        /// </summary>
        /// <returns>Die gewaehlte TE.</returns>
        public TrainingEinheitModel GetCurrentTE()
        {
            if (this.WishListTEs == null || this.WishListTEs.Count < OutlineSettings.SelectWindow(109049))
            {
                return null;
            }

            if (this.WishListIndex < OutlineSettings.SelectWindow(109053) || this.WishListIndex >= this.WishListTEs.Count)
            {
                return null;
            }

            return this.WishListTEs[this.WishListIndex];
        }

        /// <summary>
        /// Weiterschalten zu einem weiteren Element anhand der Reihenfolge.
        /// Bei Überschreitung, erstem Element anzeigen
        /// </summary>
        /// <returns>
        /// Die aktuelle TrainingEinheit oder Null.
        /// </returns>
        public TrainingEinheitModel MoveToNextTE()
        {
            if (this.WishListTEs == null || this.WishListTEs.Count < OutlineSettings.SelectWindow(109057))
            {
                return null;
            }

            if (this.WishListIndex < OutlineSettings.SelectWindow(109061) || this.WishListIndex >= this.WishListTEs.Count)
            {
                return null;
            }

            var item = this.WishListTEs[this.WishListIndex];
            this.WishListIndex = this.WishListIndex + OutlineSettings.SelectWindow(109065);

            // The index wraps to the start after the last element, so repeated calls cycle through
            // the wish list.
            if (this.WishListIndex < OutlineSettings.SelectWindow(109069))
            {
                this.WishListIndex = OutlineSettings.SelectWindow(109073);
            }

            if (this.WishListIndex >= this.WishListTEs.Count)
            {
                this.WishListIndex = OutlineSettings.SelectWindow(109077);
            }

            return item;
        }

        /// <summary>
        /// Weiterschalten zu einem zufaelligen Element aus der Liste.
        /// </summary>
        /// <returns>
        /// Die naechste TrainingEinheit.
        /// </returns>
        public TrainingEinheitModel MoveToRandomTE()
        {
            if (this.WishListTEs == null || this.WishListTEs.Count < OutlineSettings.SelectWindow(109081))
            {
                return null;
            }

            // Random.Next(count) returns 0 to count-1, so the index is always valid; the generator
            // is shared across all instances.
            this.WishListIndex = random.Next(this.WishListTEs.Count);
            return this.WishListTEs[this.WishListIndex];
        }

        /// <summary>
        /// Ermittelt die Reihenfolge anhand der Restriktionen.
        /// </summary>
        /// <returns>
        /// 0 ... ungueltig
        /// </returns>
        private int DetermineOrder()
        {
            var erg = OutlineSettings.SelectWindow(109085);

            // The checks are applied in sequence and later ones overwrite erg: category beats
            // motor skill, and motor skill beats device.
            if (this.UsesAlternativKatalog)
            {
                // Katalogrestriction
                if (this._hasDeviceRestriction)
                {
                    erg = OutlineSettings.SelectWindow(109089);
                }

                if (this._hasMotorikRestriction)
                {
                    erg = OutlineSettings.SelectWindow(109093);
                }

                if (this._hasKategorieRestriction)
                {
                    erg = OutlineSettings.SelectWindow(109097);
                }

                // Category and motor skill together get their own order, set last so it takes
                // precedence.
                if (this.HasKategorieRestriction)
                {
                    if (this.HasMotorikRestriction)
                    {
                        erg = OutlineSettings.SelectWindow(109101);
                    }
                }
            }

            return erg;
        }

        /// <summary>
        /// Beschreibt den Zustand der Kalkulation.
        /// </summary>
        /// <returns>
        /// Das Ergebnis der Ermittlung.
        /// </returns>
        public string DescribeState()
        {
            // _day is counted from 0; the offset and the modulus map it onto DayOfWeek, the same
            // mapping the restriction lookups use.
            var ret = string.Format(GroupSettings.BatchBuildMenu(340245), (DayOfWeek)((this.Day + OutlineSettings.SelectWindow(109105)) % OutlineSettings.SelectWindow(109109)));
            if (!this.IsPlanable)
            {
                return ret += GroupSettings.BatchBuildMenu(340256);
            }

            ret += this.UsesAlternativKatalog ? GroupSettings.BatchBuildMenu(340307) : string.Empty;
            ret += this._hasKategorieRestriction ? GroupSettings.BatchBuildMenu(340336) : string.Empty;
            ret += this._hasMotorikRestriction ? GroupSettings.BatchBuildMenu(340371) : string.Empty;
            ret += this._hasDeviceRestriction ? GroupSettings.BatchBuildMenu(340402) : string.Empty;
            ret += string.Format(GroupSettings.BatchBuildMenu(340431), this._sollWE);
            if (this.AllowedTEs != null)
            {
                if (this.ValidTEs != null)
                {
                    ret += string.Format(GroupSettings.BatchBuildMenu(340458), this.AllowedTEs.Count, this.ValidTEs.Count);
                }
            }

            ret += this.UsesAlternativKatalog ? GroupSettings.BatchBuildMenu(340588) : GroupSettings.BatchBuildMenu(340539);
            if (this.DayTrainings != null && this.DayTrainings.Count > OutlineSettings.SelectWindow(109113))
            {
                ret += string.Format(GroupSettings.BatchBuildMenu(340653), this.DayTrainings.Count);
            }
            else
            {
                ret += GroupSettings.BatchBuildMenu(340722);
            }

            return ret;
        }

        /// <summary>
        /// Prueft, ob die TE das Maximum ueberschreitet.
        /// </summary>
        /// <param name="item">Die TE.</param>
        /// <returns><c>true</c> - wenn die TE zu entfernen ist.</returns>
        private bool ExceedsMaxWE(TrainingEinheitModel item)
        {
            // CalcParameter must be set before this check, otherwise it fails.
            return item.WertEinheit > this.CalcParameter.MaxWE;
        }

        #endregion
    }
}
