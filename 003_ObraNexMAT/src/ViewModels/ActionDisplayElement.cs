/*
 * Holds one test action's displayed values for a WPF view, as a bindable object tied at
 * construction to a test suite Guid. Most values are strings tagged with ParameterIndexAttribute.
 * The tag carries either a numeric index or, for Zeit and Last, a property name, so code that
 * reads the attributes can pair each property with a parameter without naming it. Beside them sit
 * display state (arrows, text brushes, transparency, a force curve) and the selected execution.
 * Only Gültig and SelectedAusfuehrung notify bindings through SetValue. Every other setter writes
 * silently, so a view sees those values only as they were when it last read them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Mvvm;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// Derives from BindableBase so that SetValue can raise PropertyChanged, but only two setters
    /// below use it.
    /// </summary>
    public class ActionDisplayElement : BindableBase
    {
        /// <summary>
        /// Set once in the constructor and read-only afterwards, so an element stays tied to the
        /// test suite it was built for.
        /// </summary>
        public Guid TestSuite { get; }

        public ActionDisplayElement(Guid testSuite)
        {
            TestSuite = testSuite;
        }

        /// <summary>
        /// Each numbered string parameter starts as string.Empty rather than null, so bindings and
        /// string handling see an empty value until one is assigned. The declaration order does not
        /// follow the index order: 13, 14 and 17 come after 154.
        /// </summary>
        [ParameterIndex(2)]
        public string P002 { get; set; } = string.Empty;

        [ParameterIndex(4)]
        public string Spos { get; set; } = string.Empty;

        [ParameterIndex(5)]
        public string P005 { get; set; } = string.Empty;

        [ParameterIndex(6)]
        public string Smax { get; set; } = string.Empty;

        [ParameterIndex(11)]
        public string P011 { get; set; } = string.Empty;

        [ParameterIndex(12)]
        public string P012 { get; set; } = string.Empty;

        [ParameterIndex(15)]
        public string P015 { get; set; } = string.Empty;

        [ParameterIndex(16)]
        public string P016 { get; set; } = string.Empty;

        [ParameterIndex(18)]
        public string P018 { get; set; } = string.Empty;

        [ParameterIndex(19)]
        public string P019 { get; set; } = string.Empty;

        [ParameterIndex(20)]
        public string P020 { get; set; } = string.Empty;

        [ParameterIndex(21)]
        public string Ppos_rel { get; set; } = string.Empty;

        [ParameterIndex(22)]
        public string P1_3_rel { get; set; } = string.Empty;

        [ParameterIndex(23)]
        public string P023 { get; set; } = string.Empty;

        [ParameterIndex(24)]
        public string P3_3_rel { get; set; } = string.Empty;

        [ParameterIndex(25)]
        public string Pmax_rel { get; set; } = string.Empty;

        [ParameterIndex(27)]
        public string Tacc { get; set; } = string.Empty;

        [ParameterIndex(28)]
        public string P028 { get; set; } = string.Empty;

        [ParameterIndex(29)]
        public string P029 { get; set; } = string.Empty;

        /// <summary>
        /// Fallhoehe is the only property tagged with a negative index, -2, which sits outside the
        /// ascending run of numbers around it.
        /// </summary>
        [ParameterIndex(-2)]
        public string Fallhoehe { get; set; } = string.Empty;

        [ParameterIndex(30)]
        public string Fv0 { get; set; } = string.Empty;

        [ParameterIndex(31)]
        public string P031 { get; set; } = string.Empty;

        [ParameterIndex(32)]
        public string Fmax { get; set; } = string.Empty;

        [ParameterIndex(33)]
        public string P033 { get; set; } = string.Empty;

        [ParameterIndex(34)]
        public string P034 { get; set; } = string.Empty;

        [ParameterIndex(36)]
        public string P036 { get; set; } = string.Empty;

        [ParameterIndex(37)]
        public string P037 { get; set; } = string.Empty;

        [ParameterIndex(38)]
        public string P038 { get; set; } = string.Empty;

        [ParameterIndex(39)]
        public string P039 { get; set; } = string.Empty;

        [ParameterIndex(40)]
        public string P040 { get; set; } = string.Empty;

        [ParameterIndex(41)]
        public string P041 { get; set; } = string.Empty;

        [ParameterIndex(42)]
        public string P042 { get; set; } = string.Empty;

        [ParameterIndex(43)]
        public string P043 { get; set; } = string.Empty;

        [ParameterIndex(44)]
        public string P044 { get; set; } = string.Empty;

        [ParameterIndex(45)]
        public string P045 { get; set; } = string.Empty;

        [ParameterIndex(46)]
        public string P046 { get; set; } = string.Empty;

        [ParameterIndex(47)]
        public string P047 { get; set; } = string.Empty;

        [ParameterIndex(48)]
        public string P048 { get; set; } = string.Empty;

        [ParameterIndex(49)]
        public string P049 { get; set; } = string.Empty;

        [ParameterIndex(50)]
        public string P050 { get; set; } = string.Empty;

        [ParameterIndex(51)]
        public string P051 { get; set; } = string.Empty;

        [ParameterIndex(52)]
        public string P052 { get; set; } = string.Empty;

        [ParameterIndex(53)]
        public string P053 { get; set; } = string.Empty;

        [ParameterIndex(54)]
        public string P054 { get; set; } = string.Empty;

        [ParameterIndex(55)]
        public string P055 { get; set; } = string.Empty;

        [ParameterIndex(56)]
        public string P056 { get; set; } = string.Empty;

        [ParameterIndex(57)]
        public string Vmax { get; set; } = string.Empty;

        [ParameterIndex(58)]
        public string P058 { get; set; } = string.Empty;

        [ParameterIndex(59)]
        public string P059 { get; set; } = string.Empty;

        [ParameterIndex(60)]
        public string ReaktivIndex2 { get; set; } = string.Empty;

        [ParameterIndex(61)]
        public string P061 { get; set; } = string.Empty;

        [ParameterIndex(62)]
        public string ReaktivIndex1 { get; set; } = string.Empty;

        [ParameterIndex(63)]
        public string P063 { get; set; } = string.Empty;

        [ParameterIndex(64)]
        public string P064 { get; set; } = string.Empty;

        [ParameterIndex(65)]
        public string P065 { get; set; } = string.Empty;

        [ParameterIndex(66)]
        public string P066 { get; set; } = string.Empty;

        [ParameterIndex(67)]
        public string P067 { get; set; } = string.Empty;

        [ParameterIndex(68)]
        public string P068 { get; set; } = string.Empty;

        [ParameterIndex(70)]
        public string P070 { get; set; } = string.Empty;

        [ParameterIndex(71)]
        public string P071 { get; set; } = string.Empty;

        /// <summary>
        /// Shares index 74 with BremsleistungRelativ below, so any lookup by number finds two
        /// properties for 74.
        /// </summary>
        [ParameterIndex(74)]
        public string P_100_rel { get; set; } = string.Empty;

        [ParameterIndex(77)]
        public string P077 { get; set; } = string.Empty;

        [ParameterIndex(78)]
        public string P078 { get; set; } = string.Empty;

        [ParameterIndex(79)]
        public string P079 { get; set; } = string.Empty;

        [ParameterIndex(80)]
        public string P080 { get; set; } = string.Empty;

        [ParameterIndex(81)]
        public string P081 { get; set; } = string.Empty;

        [ParameterIndex(82)]
        public string P082 { get; set; } = string.Empty;

        [ParameterIndex(83)]
        public string P083 { get; set; } = string.Empty;

        [ParameterIndex(84)]
        public string P084 { get; set; } = string.Empty;

        [ParameterIndex(85)]
        public string P085 { get; set; } = string.Empty;

        [ParameterIndex(86)]
        public string P086 { get; set; } = string.Empty;

        [ParameterIndex(87)]
        public string P087 { get; set; } = string.Empty;

        [ParameterIndex(109)]
        public string P109 { get; set; } = string.Empty;

        [ParameterIndex(111)]
        public string P111 { get; set; } = string.Empty;

        /// <summary>
        /// The four values tagged 151 to 154 form a separate block, well above the rest of the
        /// numbers.
        /// </summary>
        [ParameterIndex(151)]
        public string IsometrischeMaximalkraftAbs { get; set; } = string.Empty;

        [ParameterIndex(152)]
        public string IsometrischeMaximalkraftLinks { get; set; } = string.Empty;

        [ParameterIndex(153)]
        public string IsometrischeMaximalkraftRechts { get; set; } = string.Empty;

        [ParameterIndex(154)]
        public string IsometrischeMaximalkraftRel { get; set; } = string.Empty;

        [ParameterIndex(13)]
        public string Ppos_abs { get; set; } = string.Empty;

        [ParameterIndex(14)]
        public string P1_3_abs { get; set; } = string.Empty;

        [ParameterIndex(17)]
        public string Pmax_abs { get; set; } = string.Empty;

        /// <summary>
        /// Same index 74 as P_100_rel above.
        /// </summary>
        [ParameterIndex(74)]
        public string BremsleistungRelativ { get; set; } = string.Empty;

        /// <summary>
        /// Tagged by property name instead of number, so its attribute has PropertyName set and
        /// Index null. Unlike the numbered strings it has no initializer and starts null.
        /// </summary>
        [ParameterIndex("JumpTime")]
        public string Zeit { get; set; }

        private string _ausführung = string.Empty;

        /// <summary>
        /// Plain setter with no change notification, unlike Gültig.
        /// </summary>
        public string Ausführung
        {
            get
            {
                return _ausführung;
            }

            set
            {
                _ausführung = value;
            }
        }

        private bool _gültig;

        /// <summary>
        /// Uses SetValue, which raises PropertyChanged for Gültig only when the new value differs
        /// from the stored one.
        /// </summary>
        public bool Gültig
        {
            get
            {
                return _gültig;
            }

            set
            {
                SetValue(ref _gültig, value, nameof(Gültig));
            }
        }

        private double _transparenz = 0;

        /// <summary>
        /// Starts at 0 and is set without notification.
        /// </summary>
        public double Transparenz
        {
            get
            {
                return _transparenz;
            }

            set
            {
                _transparenz = value;
            }
        }

        private string _kurzFasung = string.Empty;

        public string KurzFasung
        {
            get
            {
                return _kurzFasung;
            }

            set
            {
                _kurzFasung = value;
            }
        }

        private Guid _iD;

        public Guid ID
        {
            get
            {
                return _iD;
            }

            set
            {
                _iD = value;
            }
        }

        /// <summary>
        /// Stays null until assigned, so consumers must allow for there being no force curve.
        /// </summary>
        private ForceCurveData _kraftkurve = null;

        public ForceCurveData Kraftkurve
        {
            get
            {
                return _kraftkurve;
            }

            set
            {
                _kraftkurve = value;
            }
        }

        /// <summary>
        /// Starts null. The array is stored as given, so bindings notice neither later changes to
        /// its elements nor a replacement of the whole array.
        /// </summary>
        private BitmapImage[] _pfeile = null;

        public BitmapImage[] Pfeile
        {
            get
            {
                return _pfeile;
            }

            set
            {
                _pfeile = value;
            }
        }

        /// <summary>
        /// Like Pfeile, it starts null and is replaced without notification.
        /// </summary>
        private Brush[] _textfarbe = null;

        public Brush[] Textfarbe
        {
            get
            {
                return _textfarbe;
            }

            set
            {
                _textfarbe = value;
            }
        }

        private AusfuehrungViewModel _selectedAusfuehrung;

        /// <summary>
        /// Notifies bindings through SetValue when a different execution is selected. Nothing here
        /// checks that the value is one of Ausführungen.
        /// </summary>
        public AusfuehrungViewModel SelectedAusfuehrung
        {
            get
            {
                return _selectedAusfuehrung;
            }

            set
            {
                SetValue(ref _selectedAusfuehrung, value, nameof(SelectedAusfuehrung));
            }
        }

        /// <summary>
        /// The second name-tagged property: its attribute carries a PropertyName and no Index, and
        /// the value starts null.
        /// </summary>
        [ParameterIndex("LastinProzent")]
        public string Last { get; set; }

        /// <summary>
        /// Untagged, so attribute-driven code has no index for it.
        /// </summary>
        public MldAction Action { get; set; }

        /// <summary>
        /// The element itself never changes this collection, and replacing it raises no
        /// notification.
        /// </summary>
        public IReadOnlyCollection<AusfuehrungViewModel> Ausführungen { get; set; }
    }
}
