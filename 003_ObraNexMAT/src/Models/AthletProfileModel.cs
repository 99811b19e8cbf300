/*
 * Builds the data behind an athlete's force and speed profile: for each selected reference action
 * it collects the current value, the minimum, maximum and mean over all matching tests, and the
 * value from the newest earlier matching test, all for one parameter index. It then draws a
 * development graph for the action chosen as detail, scaled to that action's maximum. Setting
 * CurrentTestID loads the test's actions and calls updateModel, which clears the results, runs
 * updateMinMax (getDict or getDictIsometric per reference action) and then updateDetails
 * (updateGraph). The reference-action properties and ParameterIndex do not recompute anything when
 * set, so they must be set before CurrentTestID changes or before updateModel is called again.
 */
using ObraNex.Data;
using ObraNex.Data.ORM;
using ObraNex.MAT.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObraNex.MAT.Models
{
    /// <summary>
    /// Stellt die Struktur auf der die Schaltflächen und die Grafik des Kraft- und Schnelligkeitsprofils basieren
    /// </summary>
    public class AthletProfileModel
    {
        /// <summary>Loads, target forces and the allowed deviation the group profile compares tests with.</summary>
        public static class GLOBAL_Constants
        {
            public const double LOAD_60P = 60;
            public const double LOAD_60N = 60;
            public const double TARGET_FORCE_20 = 20;
            public const double TARGET_FORCE_70 = 70;
            public const double TARGET_FORCE_100 = 100;
            public const double DEVIATION = 1;
        }


        /// <summary>
        /// Getter/Setter für die Modelle die im Profil verwendet werden
        /// </summary>
        private AthletDataModel _athletDataM;
        public AthletDataModel AthletDataM
        {
            get { return _athletDataM; }
            set { _athletDataM = value; }
        }

        /// <summary>
        /// Returns Guid.Empty when there is no data model or no person in it, so callers can test
        /// against Guid.Empty instead of checking for null.
        /// </summary>
        public Guid AthletID
        {
            get
            {
                if (_athletDataM == null || _athletDataM.AthletPerson == null)
                {
                    return Guid.Empty;
                }
                else
                {
                    return _athletDataM.AthletPerson.AthleId;
                }
            }
        }


        /// <summary>
        /// Plain holder; nothing in this class reads it.
        /// </summary>
        private ModelFactory _factory;
        public ModelFactory Factory
        {
            get { return _factory; }
            set { _factory = value; }
        }


        /// <summary>
        /// Währende des Programmablaufs wird neben dem Testdatensatz in AthletDataModel immer auch der aktuelle Test in diesem Modell gepeichert
        /// </summary>
        private Guid _currentTestID;
        public Guid CurrentTestID
        {
            get { return _currentTestID; }
            // Only a changed value triggers work: assigning the same ID again does not refresh the
            // model, so call updateModel directly to recompute with the same test. AthletDataM
            // must be set first, otherwise the cached test actions become null and updateModel
            // stops right after clearing.
            set
            {
                if (_currentTestID != value)
                {
                    _currentTestID = value;
                    if (AthletDataM != null)
                    {
                        _currentTestActions = AthletDataM.getTestAction(_currentTestID);
                    }
                    else
                    {
                        _currentTestActions = null;
                    }
                    updateModel();
                }
            }
        }

        /// <summary>
        /// Der Testdatensatz in AthletDataModel wird hier linear gespeicher um schneller darauf zugreifen zu können
        /// </summary>
        private MldTestActions _currentTestActions;
        /// <summary>
        /// Setting this directly does not change CurrentTestID and does not recompute the results.
        /// </summary>
        public MldTestActions CurrentTestActions
        {
            get { return _currentTestActions; }
            set { _currentTestActions = value; }
        }

        /// <summary>
        /// GET/SET Methode des gewählten Stato-Tests
        /// </summary>
        private MldAction _currentStatoAction;
        public MldAction CurrentStatoAction
        {
            get { return _currentStatoAction; }
            set { _currentStatoAction = value; }
        }

        /// <summary>
        /// GET/SET Methode des gewählten Elasto-Tests
        /// </summary>       
        private MldAction _currentElastoAction;
        public MldAction CurrentElastoAction
        {
            get { return _currentElastoAction; }
            set { _currentElastoAction = value; }
        }

        /// <summary>
        /// GET/SET Methode des gewählten Stato-Tests
        /// </summary>
        private MldAction _currentStatoLastAction;
        public MldAction CurrentStatoLastAction
        {
            get { return _currentStatoLastAction; }
            set { _currentStatoLastAction = value; }
        }

        /// <summary>
        /// GET/SET Methode des gewählten Stato-Tests
        /// </summary>
        public MldAction CurrentEinbeinigLinksAction { get; set; }

        /// <summary>
        /// GET/SET Methode des gewählten Stato-Tests
        /// </summary>
        public MldAction CurrentEinbeinigRechtsAction { get; set; }

        /// <summary>
        /// GET/SET Methode des gewählten Stato-Tests
        /// </summary>
        public MldAction CurrentReaktivAction { get; set; }

        /// <summary>
        /// GET/SET Methode des gewählten Stato-Tests
        /// </summary>
        public MldAction CurrentIsometricBeidbeinig70Action { get; set; }

        /// <summary>
        /// GET/SET Methode des gewählten Stato-Tests
        /// </summary>
        public MldAction CurrentIsometricBeidbeinig100Action { get; set; }

        /// <summary>
        /// GET/SET Methode des gewählten Stato-Tests
        /// </summary>
        public MldAction CurrentIsometricEinbeinigLinks100Action { get; set; }

        /// <summary>
        /// GET/SET Methode des gewählten Stato-Tests
        /// </summary>
        public MldAction CurrentIsometricEinbeinigRechts100Action { get; set; }

        /// <summary>
        /// GET/SET Methode des gewählten Elasto-Tests
        /// </summary>       
        private MldAction _currentElastoLastAction;
        public MldAction CurrentElastoLastAction
        {
            get { return _currentElastoLastAction; }
            set { _currentElastoLastAction = value; }
        }

        /// <summary>
        /// GET/SET Methode der gewählten Detailaktion
        /// </summary>        
        private MldAction _currentDetailAction;
        public MldAction CurrentDetailAction
        {
            get { return _currentDetailAction; }
            set { _currentDetailAction = value; }
        }

        /// <summary>
        /// GET/SET Methode des gewählten Parameterelements
        /// </summary>        
        private int _parameterIndex;
        /// <summary>
        /// The value is clamped to 0..6, so 9 becomes 6 and -2 becomes 0. getDict and
        /// getDictIsometric write the backing field directly and can reset it to 0 when a lookup
        /// fails.
        /// </summary>
        public int ParameterIndex
        {
            get { return _parameterIndex; }
            set
            {
                if (value >= 6)
                {
                    value = 6;
                }
                if (value < 0)
                {
                    value = 0;
                }
                _parameterIndex = value;
            }
        }

        /// <summary>
        /// GET/SET Methode der im Profilmodell verwendeten getesteten Minima/Maxima/Mittelwerte
        /// </summary>
        private Dictionary<ProfileModelResult.ResultTypeEnum, ProfileModelResult> _statoResults;
        public Dictionary<ProfileModelResult.ResultTypeEnum, ProfileModelResult> StatoResults
        {
            get { return _statoResults; }
            set { _statoResults = value; }
        }
        /// <summary>
        /// Filled from CurrentElastoAction by updateMinMax; null when that action is null.
        /// </summary>
        private Dictionary<ProfileModelResult.ResultTypeEnum, ProfileModelResult> _elastoResults;
        public Dictionary<ProfileModelResult.ResultTypeEnum, ProfileModelResult> ElastoResults
        {
            get { return _elastoResults; }
            set { _elastoResults = value; }
        }
        /// <summary>
        /// GET/SET Methode der im Profilmodell verwendeten getesteten Minima/Maxima/Mittelwerte
        /// </summary>
        private Dictionary<ProfileModelResult.ResultTypeEnum, ProfileModelResult> _statoLoadResults;
        public Dictionary<ProfileModelResult.ResultTypeEnum, ProfileModelResult> StatoLoadResults
        {
            get { return _statoLoadResults; }
            set { _statoLoadResults = value; }
        }

        /// <summary>
        /// GET/SET Methode der im Profilmodell verwendeten getesteten Minima/Maxima/Mittelwerte
        /// </summary>
        public Dictionary<ProfileModelResult.ResultTypeEnum, ProfileModelResult> EinbeinigLinksResults { get; set; }

        /// <summary>
        /// GET/SET Methode der im Profilmodell verwendeten getesteten Minima/Maxima/Mittelwerte
        /// </summary>
        public Dictionary<ProfileModelResult.ResultTypeEnum, ProfileModelResult> EinbeinigRechtsResults { get; set; }

        /// <summary>
        /// GET/SET Methode der im Profilmodell verwendeten getesteten Minima/Maxima/Mittelwerte
        /// </summary>
        public Dictionary<ProfileModelResult.ResultTypeEnum, ProfileModelResult> ReaktivResults { get; set; }
        /// <summary>
        /// GET/SET Methode der im Profilmodell verwendeten getesteten Minima/Maxima/Mittelwerte
        /// </summary>
        public Dictionary<ProfileModelResult.ResultTypeEnum, ProfileModelResult> IsometricBeidbeinig70Results { get; set; }
        /// <summary>
        /// GET/SET Methode der im Profilmodell verwendeten getesteten Minima/Maxima/Mittelwerte
        /// </summary>
        public Dictionary<ProfileModelResult.ResultTypeEnum, ProfileModelResult> IsometricBeidbeinig100Results { get; set; }
        /// <summary>
        /// GET/SET Methode der im Profilmodell verwendeten getesteten Minima/Maxima/Mittelwerte
        /// </summary>
        public Dictionary<ProfileModelResult.ResultTypeEnum, ProfileModelResult> IsometricEinbeinigLinks100Results { get; set; }
        /// <summary>
        /// GET/SET Methode der im Profilmodell verwendeten getesteten Minima/Maxima/Mittelwerte
        /// </summary>
        public Dictionary<ProfileModelResult.ResultTypeEnum, ProfileModelResult> IsometricEinbeinigRechts100Results { get; set; }

        /// <summary>
        /// GET/SET Methode der im Profilmodell verwendeten getesteten Minima/Maxima/Mittelwerte
        /// </summary>
        private Dictionary<ProfileModelResult.ResultTypeEnum, ProfileModelResult> _elastoLoadResults;
        public Dictionary<ProfileModelResult.ResultTypeEnum, ProfileModelResult> ElastoLoadResults
        {
            get { return _elastoLoadResults; }
            set { _elastoLoadResults = value; }
        }

        /// <summary>
        /// GET/SET Methode der im Profilmodell verwendeten Grafiken
        /// </summary>
        private ProfileGraphContainer _graphResult;
        public ProfileGraphContainer GraphResult
        {
            get { return _graphResult; }
            set { _graphResult = value; }
        }

        /// <summary>
        /// updateGraph calls ComputeCalcActions on this when showAllTests is false, and that call
        /// sits outside its try block, so this must be set before such a graph is built.
        /// </summary>
        public AthletResultModel AthletResultM { get; set; }


        /// <summary>
        /// Die Datenstruktur der linken Tabelle/sinken/Grafik wird initialisiert. 
        /// </summary>
        public void initModel()
        {
            // Only these five fields are cleared here; the single-leg, reactive and isometric
            // dictionaries keep their values until updateMinMax assigns them again.
            _statoResults = null;
            _elastoResults = null;
            _statoLoadResults = null;
            _elastoLoadResults = null;
            _graphResult = null;
        }

        /// <summary>
        /// Führt nach der Initialisierung noch die Aktualilisierung der Maxima/Minima/Mittelwerte aus.
        /// Berechnet das Detail und die Grafik.
        /// </summary>
        public void updateModel()
        {
            // The order matters: updateDetails reads the dictionaries that updateMinMax has just
            // built. Without a cached test or a data model the method stops after clearing, and
            // the graph stays null.
            initModel();
            if (_currentTestActions == null || AthletDataM == null)
            {
                return;
            }
            updateMinMax();
            updateDetails();
        }

        /// <summary>
        /// Hier werden die Maxima/Minima/Mittelwerte aktualiliert und entsprechend in der XAML erzeugten Datenstruktur dargestellt.
        /// </summary>
        public void updateMinMax()
        {
            // Single-leg and reactive results are cleared here as well. The four isometric
            // dictionaries are only replaced after the null check below, so they keep their old
            // values when the data model or its test list is missing.
            _statoResults = null;
            _elastoResults = null;
            _statoLoadResults = null;
            _elastoLoadResults = null;
            EinbeinigLinksResults = null;
            EinbeinigRechtsResults = null;
            ReaktivResults = null;


            if (AthletDataM == null || AthletDataM.TestActions == null)
            {
                return;
            }
            
            // Each call returns null when its reference action is null. Because getDict and
            // getDictIsometric may reset _parameterIndex to 0, a failed lookup in one call changes
            // the index used by every later call in this list.
            _statoResults = getDict(_currentStatoAction);
            _elastoResults = getDict(_currentElastoAction);
            _statoLoadResults = getDict(_currentStatoLastAction);
            _elastoLoadResults = getDict(_currentElastoLastAction);
            EinbeinigLinksResults = getDict(CurrentEinbeinigLinksAction);
            EinbeinigRechtsResults = getDict(CurrentEinbeinigRechtsAction);
            ReaktivResults = getDict(CurrentReaktivAction);
            IsometricBeidbeinig70Results = getDictIsometric(CurrentIsometricBeidbeinig70Action);
            IsometricBeidbeinig100Results = getDictIsometric(CurrentIsometricBeidbeinig100Action);
            IsometricEinbeinigLinks100Results = getDictIsometric(CurrentIsometricEinbeinigLinks100Action);
            IsometricEinbeinigRechts100Results = getDictIsometric(CurrentIsometricEinbeinigRechts100Action);
        }

        /// <summary>
        /// Hier wird in Abhängigkeit von dem ersten Parameterelement/Stato-Test/Elasto-Test/Stato letzter Test/Elasto letzter Test das Detail aktualisiert
        /// </summary>
        public void updateDetails()
        {
            // Holds the dictionary of whichever reference action the detail action belongs to; its
            // MAX entry becomes the scale of the graph.
            Dictionary<ProfileModelResult.ResultTypeEnum, ProfileModelResult> currentResult = null;

       

            if (_currentDetailAction != null)
            {
                // calcAvg is passed to updateGraph as showAllTests. It starts as true only for
                // index 10, and values set through ParameterIndex are capped at 6. The stato match
                // forces it to false and the elasto match forces it to true; every other match
                // keeps the starting value.
                bool calcAvg = _parameterIndex == 10;

                // These are separate ifs, not else-ifs. When the same action object sits in
                // several reference slots, the last match wins: an action that is both the stato
                // and the elasto action ends up with the elasto results and calcAvg true.
                if(_currentDetailAction == _currentStatoAction)
                {
                    currentResult = _statoResults;
                    calcAvg = false;
                }
                if (_currentDetailAction == _currentStatoLastAction)
                {
                    currentResult = _statoLoadResults;
                }
                if (_currentDetailAction == CurrentEinbeinigLinksAction)
                {
                    currentResult = EinbeinigLinksResults;
                }
                if (_currentDetailAction == CurrentEinbeinigRechtsAction)
                {
                    currentResult = EinbeinigRechtsResults;
                }
                if (_currentDetailAction == CurrentReaktivAction)
                {
                    currentResult = ReaktivResults;
                }
                if (_currentDetailAction == _currentElastoAction)
                {
                    currentResult = _elastoResults;
                    calcAvg = true;
                }
                if (_currentDetailAction == _currentElastoLastAction)
                {
                    currentResult = _elastoLoadResults;
                }
                if (_currentDetailAction == CurrentIsometricBeidbeinig70Action)
                {
                    currentResult = IsometricBeidbeinig70Results;
                }
                if (_currentDetailAction == CurrentIsometricBeidbeinig100Action)
                {
                    currentResult = IsometricBeidbeinig100Results;
                }
                if (_currentDetailAction == CurrentIsometricEinbeinigLinks100Action)
                {
                    currentResult = IsometricEinbeinigLinks100Results;
                }
                if (_currentDetailAction == CurrentIsometricEinbeinigRechts100Action)
                {
                    currentResult = IsometricEinbeinigRechts100Results;
                }
                // A dictionary without a MAX entry yields no graph. This happens when
                // getMinMaxMean found no valid matching action, or when the current action could
                // not be found and the dictionary stayed empty.
                if (currentResult != null)
                {
                    ProfileModelResult result;
                    if (currentResult.TryGetValue(ProfileModelResult.ResultTypeEnum.MAX, out result))
                    {
                        // The MAX value becomes the 100 % mark of the graph. For example, if MAX
                        // is 2500 and a test's value is 2000, that point is drawn at 80.
                        _graphResult = updateGraph(_parameterIndex, _currentDetailAction, result.Value, calcAvg);

                        return;
                    }
                }
                _graphResult = null;
            }
            else
            {
                _graphResult = null;
            }
        }

        /// <summary>
        /// Hilfsmethode um aus einem Bewegungselement (zyklisch) eine Datenstruktur zu generieren in der das Minimum/Maximum/Mittelwert geführt werden
        /// </summary>
        /// <param name="refAction">Referenzaktion aus der die Prametrisierung der aktuellen Aktion bestimmt werden</param>
        /// <returns>Datensturktur die die Minima/Maxima/Mittelwerte führt</returns>
        private Dictionary<ProfileModelResult.ResultTypeEnum, ProfileModelResult> getDict(MldAction refAction)
        {
            // The result is null only when there is no reference action. An empty dictionary means
            // the action was not found in the current test. CURRENT is always added first, and
            // MIN, MAX, AVG and LAST are only looked for after that.
            Dictionary<ProfileModelResult.ResultTypeEnum, ProfileModelResult> dict = null;
            if (refAction == null)
            {
                return dict;
            }

            ProfileModelResult tmpProfileModelResult = null;

            dict = new Dictionary<ProfileModelResult.ResultTypeEnum, ProfileModelResult>();
            
            if(getResultFromGuids(_currentTestID, refAction.ExecutedActionID, _parameterIndex, out tmpProfileModelResult))
            {
                dict.Add(ProfileModelResult.ResultTypeEnum.CURRENT, tmpProfileModelResult);

                // Compares across all tests of the athlete with the same execution type and a load
                // close to the reference's LastinProzent. The enum is passed as its integer value,
                // which getMinMaxMean checks against 0..3.
                if(getMinMaxMean(AthletDataM.TestActions, _parameterIndex, (int)refAction.Ausfuehrung, refAction.LastinProzent, out ProfileModelResult min, out ProfileModelResult max, out ProfileModelResult mean))
                {
                    dict.Add(ProfileModelResult.ResultTypeEnum.MIN, min);
                    dict.Add(ProfileModelResult.ResultTypeEnum.MAX, max);
                    dict.Add(ProfileModelResult.ResultTypeEnum.AVG, mean);
                }
                tmpProfileModelResult = null;
                // The history list needs more than one entry. Its first entry is dropped, and the
                // newest match is searched among the rest with the data model's default tolerance.
                // The search also returns the test that owns the match.
                List<MldTestActions> testActionsList = AthletDataM.getPrevTestActionList(refAction.TestExecutedID);
                if (testActionsList != null)
                {
                    if (testActionsList.Count > 1)
                    {
                        testActionsList.RemoveAt(0);
                        MldTestActions maxTestAction = null;
                        MldAction maxExecuteAction = AthletDataM.getNewestMatchingAction(testActionsList, refAction, AthletDataM.DefaultTolerance, out maxTestAction);
                        if (maxExecuteAction != null)
                        {
                            tmpProfileModelResult = new ProfileModelResult();
                            tmpProfileModelResult.ResultType = ProfileModelResult.ResultTypeEnum.LAST;
                            tmpProfileModelResult.Action = maxExecuteAction;
                            tmpProfileModelResult.NrActions = 1;
                            tmpProfileModelResult.NrTests = 1;
                            tmpProfileModelResult.NrValidActions = 1;
                            if (maxTestAction != null)
                            {
                                tmpProfileModelResult.Test = maxTestAction.Test;
                            }
                            // When the parameter index does not fit the action's data, the LAST
                            // value becomes 0 and the shared _parameterIndex is reset to 0. Every
                            // later dictionary and the graph then use index 0.
                            try
                            {
                                tmpProfileModelResult.Value = maxExecuteAction.ArrayData[_parameterIndex];
                                tmpProfileModelResult.ParamIndex = _parameterIndex;
                            }
                            catch
                            {
                                tmpProfileModelResult.Value = 0.0;
                                _parameterIndex = 0;
                            }
                            dict.Add(ProfileModelResult.ResultTypeEnum.LAST, tmpProfileModelResult);
                        }
                    }
                }
            }
            return dict;
        }

        /// <summary>
        /// Hilfsmethode um aus einem Bewegungselement (isometrisch) eine Datenstruktur zu generieren in der das Minimum/Maximum/Mittelwert geführt werden
        /// </summary>
        /// <param name="refAction">Referenzaktion aus der die Prametrisierung der aktuellen Aktion bestimmt werden</param>
        /// <returns>Datensturktur die die Minima/Maxima/Mittelwerte führt</returns>
        private Dictionary<ProfileModelResult.ResultTypeEnum, ProfileModelResult> getDictIsometric(MldAction refAction)
        {
            // Same as getDict except for isometric actions: the comparison uses
            // getMinMaxMeanIsometric, and the earlier-test search uses the rule shown below
            // instead of getNewestMatchingAction.
            Dictionary<ProfileModelResult.ResultTypeEnum, ProfileModelResult> dict = null;
            if (refAction == null)
            {
                return dict;
            }

            ProfileModelResult tmpProfileModelResult = null;

            dict = new Dictionary<ProfileModelResult.ResultTypeEnum, ProfileModelResult>();

            if (getResultFromGuids(_currentTestID, refAction.ExecutedActionID, _parameterIndex, out tmpProfileModelResult))
            {
                dict.Add(ProfileModelResult.ResultTypeEnum.CURRENT, tmpProfileModelResult);

                // The reference's ArrayData[10] is passed as kniewinkel, and the execution type is
                // passed as the enum itself rather than as a number.
                if (getMinMaxMeanIsometric(AthletDataM.TestActions, _parameterIndex, refAction.Ausfuehrung, refAction.ArrayData[10], out ProfileModelResult min, out ProfileModelResult max, out ProfileModelResult mean))
                {
                    dict.Add(ProfileModelResult.ResultTypeEnum.MIN, min);
                    dict.Add(ProfileModelResult.ResultTypeEnum.MAX, max);
                    dict.Add(ProfileModelResult.ResultTypeEnum.AVG, mean);
                }
                tmpProfileModelResult = null;
                List<MldTestActions> testActionsList = AthletDataM.getPrevTestActionList(refAction.TestExecutedID);
                if (testActionsList != null && testActionsList.Count > 1)
                {
                    testActionsList.RemoveAt(0);
                    // For each remaining test in list order, the best action is the valid one with
                    // the same execution type whose ArrayData[15] lies within 0.1 of the
                    // reference's, taking the highest ArrayData[7]. The first test that has such
                    // an action wins. If none has one, the default tuple gives a null action and
                    // no LAST entry is added.
                    var maxPair = testActionsList
                                        .Select(x =>
                                        {
                                            var bestAction = x.ActionList?
                                                                .Where(y => y.Gueltig && y.Ausfuehrung == refAction.Ausfuehrung && Math.Abs(y.ArrayData[15] - refAction.ArrayData[15]) < 0.1)
                                                                .OrderByDescending(y => y.ArrayData[7])
                                                                .FirstOrDefault();

                                            return (Action: bestAction, Execute: x);
                                        })
                                        .FirstOrDefault(x => x.Action != null);

                    MldAction maxExecuteAction = maxPair.Action;
                    MldTestActions maxTestAction = maxPair.Execute;



                    if (maxExecuteAction != null)
                    {
                        tmpProfileModelResult = new ProfileModelResult();
                        tmpProfileModelResult.ResultType = ProfileModelResult.ResultTypeEnum.LAST;
                        tmpProfileModelResult.Action = maxExecuteAction;
                        tmpProfileModelResult.NrActions = 1;
                        tmpProfileModelResult.NrTests = 1;
                        tmpProfileModelResult.NrValidActions = 1;
                        if (maxTestAction != null)
                        {
                            tmpProfileModelResult.Test = maxTestAction.Test;
                        }
                        // Same fallback as in getDict: the value becomes 0 and the shared
                        // parameter index is reset to 0 if the index does not fit the data.
                        try
                        {
                            tmpProfileModelResult.Value = maxExecuteAction.ArrayData[_parameterIndex];
                            tmpProfileModelResult.ParamIndex = _parameterIndex;
                        }
                        catch
                        {
                            tmpProfileModelResult.Value = 0.0;
                            _parameterIndex = 0;
                        }
                        dict.Add(ProfileModelResult.ResultTypeEnum.LAST, tmpProfileModelResult);
                    }
                }
            }
            return dict;
        }


        /// <summary>
        /// Hilfsmethode um anhand der Test-Aktionsliste und einem Bewegungselement die Minima/Maxima/Mittelwerte zu bestimme
        /// </summary>
        /// <param name="Tests">Alle bestehenden Testaktionen des Athleten seit seinem Eintritt</param>
        /// <param name="ParamIndex">Parameterelement, welches berechnet werden soll</param>
        /// <param name="Ausführung">Ausführung des Referenzelements</param>
        /// <param name="Last">Last des Referenzelements</param>
        /// <param name="min">Wert der Minimumstabelle in der Kraftprofiltabelle</param>
        /// <param name="max">Wert der Maximumstabelle in der Kraftprofiltabelle</param>
        /// <param name="mean">Wert der Mittelwerttabelle in der Kraftprofiltabelle</param>
        /// <returns></returns>
        public bool getMinMaxMean(List<MldTestActions> Tests, int ParamIndex, double Ausführung, double Last,
            out ProfileModelResult min, out ProfileModelResult max, out ProfileModelResult mean)
        {
            min = null;
            max = null;
            mean = null;

            // The execution type must be 0 to 3, the load 50 to 300 inclusive, and the index 0 to
            // 8. For example, execution 1, load 100 and index 3 pass, while a load of 40 returns
            // false with all three outputs null.
            bool ausfuehrung = Ausführung == 0 || Ausführung == 1 || Ausführung == 2 || Ausführung == 3;
            bool pLast = (Last <= 300) && (Last >= 50);
            bool pParamIndex = (ParamIndex < 9) && (ParamIndex >= 0);

            if (!(ausfuehrung && pLast && pParamIndex))
            {
                return false;
            }

            if (Tests == null || Tests.Count == 0)
            {
                return false;
            }

            // Sentinel starting values: if no valid action matches, MIN stays float.MaxValue and
            // MAX stays float.MinValue and the method returns false.
            min = new ProfileModelResult(); min.Value = float.MaxValue; min.ResultType = ProfileModelResult.ResultTypeEnum.MIN;
            max = new ProfileModelResult(); max.Value = float.MinValue; max.ResultType = ProfileModelResult.ResultTypeEnum.MAX;
            mean = new ProfileModelResult(); mean.Value = 0.0; mean.ResultType = ProfileModelResult.ResultTypeEnum.AVG;
            double val = 0;
            // Every non-null test counts toward NrTests, even if none of its actions match.
            for (int i = 0; i < Tests.Count; i++)
            {
                MldTestActions test = Tests[i];
                if (test != null)
                {
                    min.NrTests++;
                    max.NrTests++;
                    mean.NrTests++;
                    foreach (MldAction action in test.ActionList)
                    {
                        if ((double)action.Ausfuehrung == Ausführung)
                        {
                            // Load matches within the data model's default tolerance, with a
                            // strict bound. With a tolerance of 5 and a reference load of 100,
                            // loads above 95 and below 105 match.
                            if (Math.Abs(action.LastinProzent - Last) < AthletDataM.DefaultTolerance)
                            {
                                min.NrActions++; max.NrActions++; mean.NrActions++;
                                // Invalid actions count toward NrActions only; min, max and the
                                // sum use only valid ones. Because the comparisons are strict, the
                                // first action reaching an extreme value is kept on ties.
                                if (action.Gueltig)
                                {
                                    min.NrValidActions++; max.NrValidActions++; mean.NrValidActions++;
                                    if (action.ArrayData[ParamIndex] < min.Value)
                                    {
                                        min.Value = (double)action.ArrayData[ParamIndex];
                                        min.ParamIndex = ParamIndex;
                                        min.Test = test.Test;
                                        min.Action = action;
                                        
                                    }
                                    if (action.ArrayData[ParamIndex] > max.Value)
                                    {
                                        max.Value = (double)action.ArrayData[ParamIndex];
                                        max.Test = test.Test;

                                        max.ParamIndex = ParamIndex;
                                        max.Action = action;
                                    }
                                    val += (double)action.ArrayData[ParamIndex];
                                }
                            }
                        }
                    }
                }
                // The mean is recomputed after every test, so it ends as the sum over all valid
                // matches divided by their count. For example, the values 10, 14 and 12 give min
                // 10, max 14 and mean 12.
                if (mean.NrValidActions > 0)
                {
                    mean.Value = (val / (double)mean.NrValidActions);
                    mean.ParamIndex = ParamIndex;
                }
            }
            // When this returns false, min and max still hold their starting sentinels, and the
            // caller must ignore them.
            return max.NrValidActions > 0;
        }


        /// <summary>
        /// The isometric counterpart of getMinMaxMean. An action matches when its execution type
        /// equals the reference's and its ArrayData[10] lies within 0.1 of kniewinkel. The
        /// counting, the extremes and the mean work as in getMinMaxMean.
        /// </summary>
        private bool getMinMaxMeanIsometric(List<MldTestActions> Tests, int ParamIndex, MldAction.ExecutionTypeEnum Ausführung, double kniewinkel,
            out ProfileModelResult min, out ProfileModelResult max, out ProfileModelResult mean)
        {
            min = null;
            max = null;
            mean = null;

            // Accepts the enum value 0 (both legs), einbeinLinks or einbeinRechts; a knee angle must be
            // positive.
            bool ausfuehrung = Ausführung == 0 || Ausführung == MldAction.ExecutionTypeEnum.einbeinLinks || Ausführung == MldAction.ExecutionTypeEnum.einbeinRechts;
            bool pLast = (kniewinkel > 0);
            bool pParamIndex = (ParamIndex < 9) && (ParamIndex >= 0);

            if (!(ausfuehrung && pLast && pParamIndex))
            {
                return false;
            }

            if (Tests == null || Tests.Count == 0)
            {
                return false;
            }

            // Same sentinel starting values as in getMinMaxMean; a false return leaves them in
            // place.
            min = new ProfileModelResult(); min.Value = float.MaxValue; min.ResultType = ProfileModelResult.ResultTypeEnum.MIN;
            max = new ProfileModelResult(); max.Value = float.MinValue; max.ResultType = ProfileModelResult.ResultTypeEnum.MAX;
            mean = new ProfileModelResult(); mean.Value = 0.0; mean.ResultType = ProfileModelResult.ResultTypeEnum.AVG;
            double val = 0;
            foreach (var test in Tests)
            {
                if (test != null)
                {
                    min.NrTests++;
                    max.NrTests++;
                    mean.NrTests++;
                    foreach (MldAction action in test.ActionList)
                    {
                        if (action.Ausfuehrung == Ausführung)
                        {
                            // For example, with kniewinkel 90 an action at 89.95 matches, while
                            // one at 90.2 does not.
                            if (Math.Abs(action.ArrayData[10] - kniewinkel) < 0.1)
                            {
                                min.NrActions++; max.NrActions++; mean.NrActions++;
                                if (action.Gueltig)
                                {
                                    min.NrValidActions++; max.NrValidActions++; mean.NrValidActions++;
                                    if (action.ArrayData[ParamIndex] < min.Value)
                                    {
                                        min.Value = (double)action.ArrayData[ParamIndex];
                                        min.ParamIndex = ParamIndex;
                                        min.Test = test.Test;
                                        min.Action = action;

                                    }
                                    if (action.ArrayData[ParamIndex] > max.Value)
                                    {
                                        max.Value = (double)action.ArrayData[ParamIndex];
                                        max.Test = test.Test;

                                        max.ParamIndex = ParamIndex;
                                        max.Action = action;
                                    }
                                    val += (double)action.ArrayData[ParamIndex];
                                }
                            }
                        }
                    }
                }
                if (mean.NrValidActions > 0)
                {
                    mean.Value = (val / (double)mean.NrValidActions);
                    mean.ParamIndex = ParamIndex;
                }
            }
            return max.NrValidActions > 0;
        }



        /// <summary>
        /// Hilfsmethode um Minimum/Maximum/Mittelwert anhand von bestimmten Guids zu finden. 
        /// </summary>
        /// <param name="TestId">ID des aktuellen Tests</param>
        /// <param name="ActionId">ID des aktuellen Bewegungselements</param>
        /// <param name="ParamIndex">Parameterelement</param>
        /// <param name="result">Datenstruktur mit den Maxima/Minima/Mittelwerten</param>
        /// <returns></returns>
        private bool getResultFromGuids(Guid TestId, Guid ActionId, int ParamIndex, out ProfileModelResult result)
        {
            result = null;
            // The index is checked against the length of MldAction.AllParameters, not against the
            // 0..8 range used by the min/max methods.
            if (TestId == Guid.Empty || ActionId == Guid.Empty || ParamIndex < 0 || ParamIndex >= MldAction.AllParameters.Count)
            {
                return false;
            }
            if (AthletDataM == null || AthletDataM.TestActions == null || AthletDataM.TestActions.Count < 1)
            {
                return false;
            }
            // The test is found by its ID, then the action by its ID inside that test; if either
            // is missing, the method returns false and no CURRENT entry exists.
            MldTestActions TestAction = AthletDataM.getTestAction(TestId);
            if (TestAction == null)
            {
                return false;
            }
            MldAction action = AthletDataM.getActionFromTestAction(TestAction, ActionId);
            if (action == null)
            {
                return false;
            }

            // An invalid action is still returned with its value; only NrValidActions stays at its
            // default, so callers can tell it apart.
            result = new ProfileModelResult();
            result.Test = TestAction.Test;
            result.Action = action;
            result.Value = action.ArrayData[ParamIndex];
            result.ParamIndex = ParamIndex;
            result.NrActions = 1;
            result.NrTests = 1;
            if (action.Gueltig)
            {
                result.NrValidActions = 1;
            }
            result.ResultType = ProfileModelResult.ResultTypeEnum.CURRENT;
            return true;
        }

        /// <summary>
        /// Hilfsmethode um bei der Selektion eines Bewegungselements die entsprechende Leistungsentwicklung aufzubereiten und in einem Graph festzuhalten
        /// </summary>
        /// <param name="ParamIndex">Parameterelement</param>
        /// <param name="refAction">Referenzaktion</param>
        /// <param name="maxValue">Maximales Parameterelement über alle Testaktionen</param>
        /// <param name="showAllTests">auschließlich letzten vier Tests oder alle Tests des Athleten seit seinem Eintritt anzeigen</param>
        /// <returns></returns>
        public ProfileGraphContainer updateGraph(int ParamIndex, MldAction refAction, double maxValue, bool showAllTests)
        {
            // A maxValue of 0 returns null, because every point is divided by it. The index may be
            // 0 to 9, and it also selects the axis label from MldAction.AllParameters.
            if (ParamIndex < 0 || ParamIndex > 9 || maxValue == 0)
            {
                return null;
            }
            if (refAction == null)
            {
                return null;
            }
            if (AthletDataM?.TestActions == null || AthletDataM.TestActions.Count == 0)
            {
                return null;
            }

            ProfileGraphContainer returnValue = new ProfileGraphContainer
            {
                Development = new System.Collections.ObjectModel.ObservableCollection<double>(),
                ToolTipText = new System.Collections.ObjectModel.ObservableCollection<string>(),
                ChartMarker = 0,
                VerlaufLabelYOben = Strings.AthletProfileModel_Graph_YHighLabel,
                VerlaufLabelYUnten = Strings.AthletProfileModel_Graph_YLowLabel,
                XAchse = string.Format(Strings.AthletProfileModel_Graph_XLabel, MldAction.AllParameters[ParamIndex].Name)
            };

            List<MldTestActions> calcTests;
            var refTestGuid = refAction.TestExecutedID;
            
            // With showAllTests, the tests are those dated on or before the reference action's
            // test, and the first four are taken in the order of AthletDataM.TestActions. If the
            // reference test is not found, the threshold is DateTime.MaxValue and every test
            // qualifies.
            if (showAllTests)
            {
                var refTest = AthletDataM.getTestAction(refTestGuid);
                var datumThreshold = refTest?.Test?.Datum ?? DateTime.MaxValue;

                calcTests = AthletDataM.TestActions
                            .Where(x => x.Test.Datum <= datumThreshold)
                            .Take(4)
                            .ToList();
            }
            else
            {
                calcTests = AthletResultM.ComputeCalcActions();
            }
            List<MldTestActions> usedTests = new List<MldTestActions>();
            if (calcTests != null)
            {
                // At most four tests are drawn. When calcTests is null, the list stays empty, and
                // a container with no points, not null, is returned.
                usedTests = new List<MldTestActions>(calcTests.Take(4));
            }
            // Reversal draws the list's first entry last: for calcTests A, B, C, D, E the points
            // come from D, C, B, A in that order.
            usedTests.Reverse();
            try
            {
                int check = 0;
                foreach (var test in usedTests)
                {
                    if(test != null)
                    {
                        MldAction action;

                        // Isometric tests use the same best-action rule as getDictIsometric; other
                        // tests use the data model's matching with the default tolerance.
                        if (test.Test.IsIsometricTest)
                        {

                            var bestAction = test.ActionList?
                                                    .Where(y => y.Gueltig
                                                                && y.Ausfuehrung == refAction.Ausfuehrung
                                                                && Math.Abs(y.ArrayData[15] - refAction.ArrayData[15]) < 0.1)
                                                    .OrderByDescending(y => y.ArrayData[7])
                                                    .FirstOrDefault();

                            action = bestAction;
                        }
                        else
                        {
                             action = AthletDataM.getMatchingAction(test, refAction, AthletDataM.DefaultTolerance, false);
                        } 

                        // Tests without a matching action are skipped and do not advance check, so
                        // check is the index of the next plotted point.
                        if (action != null)
                        {
                            double verlauf = (action.ArrayData[ParamIndex] / maxValue) * 100.0;
                            returnValue.Development.Add(verlauf);
                            returnValue.ToolTipText.Add(string.Format(Strings.AthletProfileModel_Tooltip,
                                                                      test.Test.DisplayDatum,
                                                                      (action.ArrayData[ParamIndex] / maxValue) * 100.0,
                                                                      action.ArrayData[ParamIndex],
                                                                      MldAction.AllParameters[ParamIndex].Unit,
                                                                      test.Test.Gewicht));
                            returnValue.Datum.Add(test.Test.Datum);
                            // The marker points at the plotted point whose test is the detail
                            // action's test. If none matches, it stays at 0.
                            if (action.TestExecutedID == _currentDetailAction.TestExecutedID)
                            {
                                returnValue.ChartMarker = check;
                            }
                            // The right text is overwritten for each point and ends as the date of
                            // the last plotted point; the left text is set only for the first one.
                            returnValue.VerlaufRechtsText = test.Test.DisplayDatum;
                            if (check == 0)
                            {
                                returnValue.VerlaufLinksText = test.Test.DisplayDatum;
                            }
                            check++;
                        }
                    }
                }
            }
            catch
            {
                return returnValue;
            }

            return returnValue;
        }
    }
}
