/*
 * Holds a snapshot of one week's training load: the unit total, a Winkel value derived from the
 * resistance distribution, the resistance and category distributions, a trust level, a week text
 * and two adjustments. Instances come from another snapshot, from a SollTrainingsVorgabeModel
 * target or from DialogOptions. A null source falls back to the zeroed state of init. calcDiff
 * folds the differences between two snapshots into one score.
 */
using MAT;
using System;

namespace ObraNex.MAT.Models.Training
{
    public class WeekStateModel
    {
        #region Attribute
        double _wertEinheiten = 0;
        double _winkel = 0;
        DirectoryService _widerstandsVerteilung;
        LineToken _katVerteilung;
        int _trustLevel = 0;
        double _wochenVorgabe = 0;
        double _testVorgabe = 0;
        string _weektext = "";
        #endregion
        public WeekStateModel()
        {
            init();
        }

        /// <summary>
        /// The distributions are rebuilt as new instances and Winkel is recomputed from the new
        /// WiderstandsVerteilung via JoinDevice, not copied, so a Winkel set by hand on cp is not
        /// carried over.
        /// </summary>
        public WeekStateModel(WeekStateModel cp)
        {
            _trustLevel = 0;
            _wochenVorgabe = 0;
            _weektext = "";
            if (cp == null)
            {
                init();
                return;
            }
            _wertEinheiten = cp._wertEinheiten;
            _widerstandsVerteilung = new DirectoryService(cp.WiderstandsVerteilung);
            _katVerteilung = new LineToken(cp.KatVerteilung);
            _winkel = _widerstandsVerteilung.JoinDevice();
            _trustLevel = cp.TrustLevel;
            _weektext = cp.Weektext;
            _wochenVorgabe = cp.WochenVorgabe;
            _testVorgabe = cp.TestVorgabe;
        }

        /// <summary>
        /// Takes its values from the target model: WochenVorgabe comes from ZyklusAnpassung and
        /// TestVorgabe from TestAnpassung.
        /// </summary>
        public WeekStateModel(SollTrainingsVorgabeModel soll)
        {
            _trustLevel = -1;
            _wochenVorgabe = 0;
            _weektext = "";
            if (soll == null)
            {
                init();
                return;
            }
            _wertEinheiten = soll.CombinedWE;
            _widerstandsVerteilung = new DirectoryService(soll.SollWiderstandsVerteilung);
            _katVerteilung = new LineToken(soll.SollKategorieVerteilung);
            _winkel = _widerstandsVerteilung.JoinDevice();
            _trustLevel = soll.TrustLevel;
            _weektext = soll.WochenText;
            _wochenVorgabe = soll.ZyklusAnpassung;
            _testVorgabe = soll.TestAnpassung;
        }
        /// <summary>
        /// Only the load values come from DialogOptions. The trust level, week text and both
        /// adjustments are zero or empty.
        /// </summary>
        public WeekStateModel(DialogOptions tea)
        {
            _trustLevel = 0;
            _wochenVorgabe = 0;
            _weektext = "";
            if (tea == null)
            {
                init();
                return;
            }
            _wertEinheiten = tea.SummeWE;
            _widerstandsVerteilung = new DirectoryService(tea.Verteilung);
            _katVerteilung = new LineToken(tea.KatVerteilung);
            _winkel = _widerstandsVerteilung.JoinDevice();
            _trustLevel = 0;
            _weektext = "";
            _wochenVorgabe = 0;
            _testVorgabe = 0;
        }

        void init()
        {
            _wertEinheiten = 0;
            _winkel = 0;
            _widerstandsVerteilung = new DirectoryService();
            _katVerteilung = new LineToken();
            _trustLevel = 0;
            _weektext = "";
            _wochenVorgabe = 0;
            _testVorgabe = 0;
        }

        #region Properties
        public double WertEinheiten
        {
            get => _wertEinheiten;
            set
            {
                _wertEinheiten = value;
            }
        }
        public double Winkel
        {
            get => _winkel;
            set
            {
                _winkel = value;
            }
        }

        public DirectoryService WiderstandsVerteilung
        {
            get => _widerstandsVerteilung;
            set
            {
                _widerstandsVerteilung = value;
            }
        }

        public LineToken KatVerteilung
        {
            get => _katVerteilung;
            set
            {
                _katVerteilung = value;
            }
        }
        public int TrustLevel
        {
            get => _trustLevel;
            set
            {
                _trustLevel = value;
            }
        }

        public double WochenVorgabe
        {
            get => _wochenVorgabe;
            set
            {
                _wochenVorgabe = value;
            }
        }
        public  double TestVorgabe
        {
            get => _testVorgabe;
            set
            {
                _testVorgabe = value;
            }
        }
        public string Weektext
        {
            get => _weektext;
            set
            {
                _weektext = value;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// The score is the sum of the absolute unit difference times 100, the absolute Winkel
        /// difference divided by 36000, the absolute Distance of the resistance distributions and
        /// the absolute Magnitude of the category difference, all divided by 4. A unit difference
        /// of 2, a Winkel difference of 180, a distance of 10 and a magnitude of 6 give (200 +
        /// 0.005 + 10 + 6) / 4 = 54.00125, so the unit total dominates. A null wsm scores 0, the
        /// same as identical states.
        /// </summary>
        public double calcDiff(WeekStateModel wsm)
        {
            if (wsm == null)
                return 0;
            double val = Math.Abs(wsm.WertEinheiten - _wertEinheiten) * 100;
            double angle = Math.Abs(wsm.Winkel - _winkel) / 36000.0;
            double ret = val + angle;
            double wd = Math.Abs(_widerstandsVerteilung.Distance(wsm.WiderstandsVerteilung, true));
            ret += wd;
            // Subtract runs on a new LineToken built from wsm's category distribution, not on
            // wsm.KatVerteilung or on this instance's own.
            LineToken newKVD = new LineToken(wsm.KatVerteilung);
            newKVD.Subtract(_katVerteilung);
            double kv = Math.Abs(newKVD.Magnitude());
            return (ret + kv) / 4.0;
        }
        #endregion
    }
}
