/*
 * Holds one measured action: two identifying Guids, a validity flag, weight, load, execution type,
 * time and sample rate, a fixed array of 94 result values, and optional curve, marker and
 * parameter data. The static AllParameters table describes each of the 94 array slots by position.
 * Parameters picks which slots belong to each action kind from CycDBConstants. Named properties
 * read and write single slots, and four flags classify the action from slot 7. init resets most
 * state, and initMin and initMax then fill the array with extreme values. Copies are deep through
 * the copy constructor and shallow through ShallowCopy.
 */
using System;
using System.Collections.Generic;

using ObraNex.Data.DBInterface;

namespace ObraNex.Data.ORM
{
    public class MldAction
    {
        /// <summary>
        /// Length of ArrayData as created by init and the copy constructor, and the number of
        /// AllParameters entries; the copy constructor copies exactly this many values.
        /// </summary>
        public const int ArraySize = 94;
        /// <summary>Lowest valid Vmax (m/s) of a jump.</summary>
        public const double minVmax = 1.3;
        /// <summary>
        /// Entry k describes ArrayData[k]: the first argument equals the position 0 to 93, followed
        /// by name, unit, a .NET number format such as "0.00", and the number used in the resource
        /// key, with -1 and -2 for C1 and C2. That number is not unique, since 30, 74, 70, 71 and
        /// 66 each occur twice, so it cannot serve as a key. Entries 7, 14, 15, 16, 33 and 75 have
        /// empty name and unit, and 90 and 91 use literal text.
        /// </summary>
        public static readonly IReadOnlyList<ParameterDescription> AllParameters = new[]
        {
            new ParameterDescription(0, Strings.MldAction_AllParameters_P21_Name, Strings.MldAction_AllParameters_P21_Unit, "0.0", 21)
           ,new ParameterDescription(1, Strings.MldAction_AllParameters_P22_Name, Strings.MldAction_AllParameters_P22_Unit, "0.0", 22)
           ,new ParameterDescription(2, Strings.MldAction_AllParameters_P6_Name, Strings.MldAction_AllParameters_P6_Unit, "0", 6)
           ,new ParameterDescription(3, Strings.MldAction_AllParameters_P24_Name, Strings.MldAction_AllParameters_P24_Unit, "0.0", 24)
           ,new ParameterDescription(4, Strings.MldAction_AllParameters_P30_Name, Strings.MldAction_AllParameters_P30_Unit, "0", 30)
           ,new ParameterDescription(5, Strings.MldAction_AllParameters_P32_Name, Strings.MldAction_AllParameters_P32_Unit, "0", 32)
           ,new ParameterDescription(6, Strings.MldAction_AllParameters_P4_Name, Strings.MldAction_AllParameters_P4_Unit, "0", 4)
           ,new ParameterDescription(7, "", "", "0", 74)
           ,new ParameterDescription(8, Strings.MldAction_AllParameters_P27_Name, Strings.MldAction_AllParameters_P27_Unit, "0.00", 27)
           ,new ParameterDescription(9, Strings.MldAction_AllParameters_P25_Name, Strings.MldAction_AllParameters_P25_Unit, "0.0", 25)
           ,new ParameterDescription(10, Strings.MldAction_AllParameters_P57_Name, Strings.MldAction_AllParameters_P57_Unit, "0", 57)
           ,new ParameterDescription(11, Strings.MldAction_AllParameters_P13_Name, Strings.MldAction_AllParameters_P13_Unit, "0", 13)
           ,new ParameterDescription(12, Strings.MldAction_AllParameters_P14_Name, Strings.MldAction_AllParameters_P14_Unit, "0", 14)
           ,new ParameterDescription(13, Strings.MldAction_AllParameters_P17_Name, Strings.MldAction_AllParameters_P17_Unit, "0", 17)
           ,new ParameterDescription(14, "", "", "0", 70)
           ,new ParameterDescription(15, "", "", "0", 71)
           ,new ParameterDescription(16, "", "", "0", 66)
           ,new ParameterDescription(17, Strings.MldAction_AllParameters_C1_Name, Strings.MldAction_AllParameters_C1_Unit, "0", -1)
           ,new ParameterDescription(18, Strings.MldAction_AllParameters_P30_Name, Strings.MldAction_AllParameters_P30_Unit, "0", 30)
           ,new ParameterDescription(19, Strings.MldAction_AllParameters_P26_Name, Strings.MldAction_AllParameters_P26_Unit, "0", 26)
           ,new ParameterDescription(20, Strings.MldAction_AllParameters_P112_Name, Strings.MldAction_AllParameters_P112_Unit, "0", 112)
           ,new ParameterDescription(21, Strings.MldAction_AllParameters_P150_Name, Strings.MldAction_AllParameters_P150_Unit, "0", 150)
           ,new ParameterDescription(22, Strings.MldAction_AllParameters_P62_Name, Strings.MldAction_AllParameters_P62_Unit, "0.00", 62)
           ,new ParameterDescription(23, Strings.MldAction_AllParameters_P60_Name, Strings.MldAction_AllParameters_P60_Unit, "0.00", 60)
           ,new ParameterDescription(24, Strings.MldAction_AllParameters_P151_Name, Strings.MldAction_AllParameters_P151_Unit, "0", 151)
           ,new ParameterDescription(25, Strings.MldAction_AllParameters_P154_Name, Strings.MldAction_AllParameters_P154_Unit, "0.0", 154)
           ,new ParameterDescription(26, Strings.MldAction_AllParameters_C2_Name, Strings.MldAction_AllParameters_C2_Unit, "0", -2)
           ,new ParameterDescription(27, Strings.MldAction_AllParameters_P152_Name, Strings.MldAction_AllParameters_P152_Unit, "0", 152)
           ,new ParameterDescription(28, Strings.MldAction_AllParameters_P153_Name, Strings.MldAction_AllParameters_P153_Unit, "0", 153)
           ,new ParameterDescription(29, Strings.MldAction_AllParameters_P35_Name, Strings.MldAction_AllParameters_P35_Unit, "0", 35)
           ,new ParameterDescription(30, Strings.MldAction_AllParameters_P1_Name, Strings.MldAction_AllParameters_P1_Unit, "0", 1)
           ,new ParameterDescription(31, Strings.MldAction_AllParameters_P73_Name, Strings.MldAction_AllParameters_P73_Unit, "0", 73)
           ,new ParameterDescription(32, Strings.MldAction_AllParameters_P74_Name, Strings.MldAction_AllParameters_P74_Unit, "0.0", 74)
           ,new ParameterDescription(33, "", "", "0", 2)
           ,new ParameterDescription(34, Strings.MldAction_AllParameters_P5_Name, Strings.MldAction_AllParameters_P5_Unit, "0", 5)
           ,new ParameterDescription(35, Strings.MldAction_AllParameters_P11_Name, Strings.MldAction_AllParameters_P11_Unit, "0", 11)
           ,new ParameterDescription(36, Strings.MldAction_AllParameters_P12_Name, Strings.MldAction_AllParameters_P12_Unit, "0", 12)
           ,new ParameterDescription(37, Strings.MldAction_AllParameters_P15_Name, Strings.MldAction_AllParameters_P15_Unit, "0", 15)
           ,new ParameterDescription(38, Strings.MldAction_AllParameters_P16_Name, Strings.MldAction_AllParameters_P16_Unit, "0", 16)
           ,new ParameterDescription(39, Strings.MldAction_AllParameters_P18_Name, Strings.MldAction_AllParameters_P18_Unit, "0", 18)
           ,new ParameterDescription(40, Strings.MldAction_AllParameters_P19_Name, Strings.MldAction_AllParameters_P19_Unit, "0.0", 19)
           ,new ParameterDescription(41, Strings.MldAction_AllParameters_P20_Name, Strings.MldAction_AllParameters_P20_Unit, "0.0", 20)
           ,new ParameterDescription(42, Strings.MldAction_AllParameters_P23_Name, Strings.MldAction_AllParameters_P23_Unit, "0.0", 23)
           ,new ParameterDescription(43, Strings.MldAction_AllParameters_P28_Name, Strings.MldAction_AllParameters_P28_Unit, "0.000", 28)
           ,new ParameterDescription(44, Strings.MldAction_AllParameters_P29_Name, Strings.MldAction_AllParameters_P29_Unit, "0.000", 29)
           ,new ParameterDescription(45, Strings.MldAction_AllParameters_P31_Name, Strings.MldAction_AllParameters_P31_Unit, "0.0", 31)
           ,new ParameterDescription(46, Strings.MldAction_AllParameters_P33_Name, Strings.MldAction_AllParameters_P33_Unit, "0.0", 33)
           ,new ParameterDescription(47, Strings.MldAction_AllParameters_P34_Name, Strings.MldAction_AllParameters_P34_Unit, "0.000", 34)
           ,new ParameterDescription(48, Strings.MldAction_AllParameters_P36_Name, Strings.MldAction_AllParameters_P36_Unit, "0", 36)
           ,new ParameterDescription(49, Strings.MldAction_AllParameters_P37_Name, Strings.MldAction_AllParameters_P37_Unit, "0", 37)
           ,new ParameterDescription(50, Strings.MldAction_AllParameters_P38_Name, Strings.MldAction_AllParameters_P38_Unit, "0", 38)
           ,new ParameterDescription(51, Strings.MldAction_AllParameters_P39_Name, Strings.MldAction_AllParameters_P39_Unit, "0", 39)
           ,new ParameterDescription(52, Strings.MldAction_AllParameters_P40_Name, Strings.MldAction_AllParameters_P40_Unit, "0", 40)
           ,new ParameterDescription(53, Strings.MldAction_AllParameters_P41_Name, Strings.MldAction_AllParameters_P41_Unit, "0", 41)
           ,new ParameterDescription(54, Strings.MldAction_AllParameters_P42_Name, Strings.MldAction_AllParameters_P42_Unit, "0", 42)
           ,new ParameterDescription(55, Strings.MldAction_AllParameters_P43_Name, Strings.MldAction_AllParameters_P43_Unit, "0.0", 43)
           ,new ParameterDescription(56, Strings.MldAction_AllParameters_P44_Name, Strings.MldAction_AllParameters_P44_Unit, "0.0", 44)
           ,new ParameterDescription(57, Strings.MldAction_AllParameters_P45_Name, Strings.MldAction_AllParameters_P45_Unit, "0.0", 45)
           ,new ParameterDescription(58, Strings.MldAction_AllParameters_P46_Name, Strings.MldAction_AllParameters_P46_Unit, "0.0", 46)
           ,new ParameterDescription(59, Strings.MldAction_AllParameters_P47_Name, Strings.MldAction_AllParameters_P47_Unit, "0.0", 47)
           ,new ParameterDescription(60, Strings.MldAction_AllParameters_P48_Name, Strings.MldAction_AllParameters_P48_Unit, "0.0", 48)
           ,new ParameterDescription(61, Strings.MldAction_AllParameters_P49_Name, Strings.MldAction_AllParameters_P49_Unit, "0.0", 49)
           ,new ParameterDescription(62, Strings.MldAction_AllParameters_P50_Name, Strings.MldAction_AllParameters_P50_Unit, "0.0", 50)
           ,new ParameterDescription(63, Strings.MldAction_AllParameters_P51_Name, Strings.MldAction_AllParameters_P51_Unit, "0.0", 51)
           ,new ParameterDescription(64, Strings.MldAction_AllParameters_P52_Name, Strings.MldAction_AllParameters_P52_Unit, "0.0", 52)
           ,new ParameterDescription(65, Strings.MldAction_AllParameters_P53_Name, Strings.MldAction_AllParameters_P53_Unit, "0.0", 53)
           ,new ParameterDescription(66, Strings.MldAction_AllParameters_P54_Name, Strings.MldAction_AllParameters_P54_Unit, "0.0", 54)
           ,new ParameterDescription(67, Strings.MldAction_AllParameters_P55_Name, Strings.MldAction_AllParameters_P55_Unit, "0.0", 55)
           ,new ParameterDescription(68, Strings.MldAction_AllParameters_P56_Name, Strings.MldAction_AllParameters_P56_Unit, "0.0", 56)
           ,new ParameterDescription(69, Strings.MldAction_AllParameters_P58_Name, Strings.MldAction_AllParameters_P58_Unit, "0.0", 58)
           ,new ParameterDescription(70, Strings.MldAction_AllParameters_P59_Name, Strings.MldAction_AllParameters_P59_Unit, "0.0", 59)
           ,new ParameterDescription(71, Strings.MldAction_AllParameters_P61_Name, Strings.MldAction_AllParameters_P61_Unit, "0.0", 61)
           ,new ParameterDescription(72, Strings.MldAction_AllParameters_P63_Name, Strings.MldAction_AllParameters_P63_Unit, "0.0", 63)
           ,new ParameterDescription(73, Strings.MldAction_AllParameters_P64_Name, Strings.MldAction_AllParameters_P64_Unit, "0.0", 64)
           ,new ParameterDescription(74, Strings.MldAction_AllParameters_P65_Name, Strings.MldAction_AllParameters_P65_Unit, "0", 65)
           ,new ParameterDescription(75, "", "", "0", 72)
           ,new ParameterDescription(76, Strings.MldAction_AllParameters_P77_Name, Strings.MldAction_AllParameters_P77_Unit, "0", 77)
           ,new ParameterDescription(77, Strings.MldAction_AllParameters_P78_Name, Strings.MldAction_AllParameters_P78_Unit, "0", 78)
           ,new ParameterDescription(78, Strings.MldAction_AllParameters_P79_Name, Strings.MldAction_AllParameters_P79_Unit, "0", 79)
           ,new ParameterDescription(79, Strings.MldAction_AllParameters_P80_Name, Strings.MldAction_AllParameters_P80_Unit, "0", 80)
           ,new ParameterDescription(80, Strings.MldAction_AllParameters_P81_Name, Strings.MldAction_AllParameters_P81_Unit, "0.000", 81)
           ,new ParameterDescription(81, Strings.MldAction_AllParameters_P82_Name, Strings.MldAction_AllParameters_P82_Unit, "0.000", 82)
           ,new ParameterDescription(82, Strings.MldAction_AllParameters_P83_Name, Strings.MldAction_AllParameters_P83_Unit, "0.0", 83)
           ,new ParameterDescription(83, Strings.MldAction_AllParameters_P84_Name, Strings.MldAction_AllParameters_P84_Unit, "0.0", 84)
           ,new ParameterDescription(84, Strings.MldAction_AllParameters_P85_Name, Strings.MldAction_AllParameters_P85_Unit, "0.0", 85)
           ,new ParameterDescription(85, Strings.MldAction_AllParameters_P86_Name, Strings.MldAction_AllParameters_P86_Unit, "0.0", 86)
           ,new ParameterDescription(86, Strings.MldAction_AllParameters_P87_Name, Strings.MldAction_AllParameters_P87_Unit, "0.0", 87)
           ,new ParameterDescription(87, Strings.MldAction_AllParameters_P109_Name, Strings.MldAction_AllParameters_P109_Unit, "0.0", 109)
           ,new ParameterDescription(88, Strings.MldAction_AllParameters_P111_Name, Strings.MldAction_AllParameters_P111_Unit, "0", 111)
           ,new ParameterDescription(89, Strings.MldAction_AllParameters_P66_Name, Strings.MldAction_AllParameters_P66_Unit, "0", 66)
           ,new ParameterDescription(90, "KV-Fneg", "%", "0", 67)
           ,new ParameterDescription(91, "KV-Fpos", "%", "0", 68)
           ,new ParameterDescription(92, Strings.MldAction_AllParameters_P71_Name, Strings.MldAction_AllParameters_P71_Unit, "0", 71)
           ,new ParameterDescription(93, Strings.MldAction_AllParameters_P70_Name, Strings.MldAction_AllParameters_P70_Unit, "0", 70)
        };
        /// <summary>
        /// Maps each action kind to an ordered list of AllParameters positions, which are also
        /// ArrayData indices. LoadedJump includes 30 where BaseJump does not and orders its first
        /// slots differently. DropJump replaces most of those first slots with 22, 23, 8 and 26 and
        /// is the only list with 71. Isometric has only 24, 25, 27 and 28. A kind not in the
        /// dictionary makes the indexer throw KeyNotFoundException.
        /// </summary>
        public static readonly IReadOnlyDictionary<Guid, IReadOnlyList<int>> Parameters = new Dictionary<Guid, IReadOnlyList<int>>()
        {
            { CycDBConstants.LoadedJump, new[]
              {6, 32, 0, 1, 2, 3, 4, 5, 9, 10, 11, 12, 13, 17, 19, 30, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 59, 60, 61, 62, 63, 64, 65, 66, 67, 68, 69, 70, 72, 73, 74, 76, 77, 78, 79, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 93 } },
            { CycDBConstants.BaseJump, new[]
              {6, 32, 9, 2, 4, 0, 1, 3, 5, 10, 11, 12, 13, 17, 19, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 59, 60, 61, 62, 63, 64, 65, 66, 67, 68, 69, 70, 72, 73, 74, 76, 77, 78, 79, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 93 } },
            { CycDBConstants.DropJump, new[]
              {6, 22, 23, 2, 8, 26, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 59, 60, 61, 62, 63, 64, 65, 66, 67, 68, 69, 70, 71, 72, 73, 74, 76, 77, 78, 79, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 93 } },
            { CycDBConstants.Isometric, new[]
              {24, 25, 27, 28} }
        };

        /// <summary>
        /// Starts from init's state: empty Guids, valid, undefiniert execution and zeroed
        /// ArrayData; JumpTime holds the construction time and SampleRate 1000 from their field
        /// initializers.
        /// </summary>
        public MldAction()
        {
            init();
        }

        /// <summary>
        /// Gives the copy a new ExecutedActionID but keeps TestExecutedID, so it is a separate
        /// action within the same test; every array and the ForceCurveData are copied into new
        /// instances, and null ones stay null.
        /// </summary>
        public MldAction(MldAction source)
        {

            _ExecutedActionID = Guid.NewGuid();
            _TestExecutedID = source._TestExecutedID;
            _Ausfuehrung = source._Ausfuehrung;
            _LastinProzent = source._LastinProzent;
            _gueltig = source._gueltig;
            _jumpTime = source._jumpTime;
            _load = source._load;
            _sampleRate = source._sampleRate;
            _weight = source._weight;
            // Array.Copy throws if the source ArrayData is null or shorter than ArraySize, and
            // takes only the first 94 values of a longer one.
            _arrayData = new double[ArraySize];

            Array.Copy(source._arrayData, _arrayData, ArraySize);

            if (source._binCurve != null)
            {
                _binCurve = new byte[source._binCurve.Length];
                Array.Copy(source._binCurve, _binCurve, source._binCurve.Length);
            }
            if (source._marker != null)
            {
                _marker = new long[source._marker.Length];
                Array.Copy(source._marker, _marker, source._marker.Length);
            }
            if (source._jumpParameter != null)
            {
                _jumpParameter = new double?[source._jumpParameter.Length];
                Array.Copy(source._jumpParameter, _jumpParameter, source._jumpParameter.Length);
            }
            if (source._forceCurve != null)
            {
                _forceCurve = new ForceCurveData(source._forceCurve);
            }

        }

        /// <summary>
        /// Result values indexed as in AllParameters; init allocates ArraySize slots, but the
        /// setter accepts any array, and the named properties and classification flags index into
        /// it directly.
        /// </summary>
        private double[] _arrayData;

        public double[] ArrayData
        {
            get { return _arrayData; }
            set { _arrayData = value; }
        }

        private Guid _ExecutedActionID;

        public Guid ExecutedActionID
        {
            get { return _ExecutedActionID; }
            set { _ExecutedActionID = value; }
        }

        private Guid _TestExecutedID;

        public Guid TestExecutedID
        {
            get { return _TestExecutedID; }
            set { _TestExecutedID = value; }
        }

        /// <summary>
        /// init sets it to true, so a new action counts as valid until it is cleared.
        /// </summary>
        private bool _gueltig;

        public bool Gueltig
        {
            get { return _gueltig; }
            set { _gueltig = value; }
        }

        private double _weight;

        public double Weight
        {
            get { return _weight; }
            set { _weight = value; }
        }

        /// <summary>
        /// Values run from 0 for ignore to 9 for ONHands; unbekannt shares the value of ignore, so
        /// the two compare equal and ToString cannot tell them apart.
        /// </summary>
        public enum ExecutionTypeEnum
        {
            ignore,
            elasto,
            stato,
            reaktiv,
            undefiniert,
            einbeinLinks,
            einbeinRechts,
            armZug,
            armDruck,
            ONHands,
            // Bilateral isometric actions of old databases are read as ignore with ArrayData[21] = 70 or 100.
            unbekannt = ignore
        }


        /// <summary>ArrayData slots of an isometric action: knee angle (70 or 100, as the readers set it) and maximal force.</summary>
        public enum ArrayDataIndex
        {
            Winkel = 21,
            MaxKraft = 24
        }

        private ExecutionTypeEnum _Ausfuehrung;

        public ExecutionTypeEnum Ausfuehrung
        {
            get { return _Ausfuehrung; }
            set { _Ausfuehrung = value; }
        }




        /// <summary>
        /// True when slot 7, the same value as Pbrems_rel, lies strictly between -1 and 1; 0.5 and
        /// -0.9 qualify, -1 does not. Ausfuehrung plays no part.
        /// </summary>
        public bool isStato
        {
            get
            {
                if (Math.Abs(_arrayData[7]) < 1)
                {
                    return true;                    
                }
                return false;
            }
        }

        /// <summary>
        /// True only below -8: -9 qualifies, -8 does not, and no positive value does.
        /// </summary>
        public bool isElasto
        {
            get
            {
                if (_arrayData[7] < -8)
                {
                    return true;                    
                }
                return false;
            }
        }
        /// <summary>
        /// Wider form of isStato with bound 2: -1.5 passes here but not in isStato, and every value
        /// that passes isStato also passes this.
        /// </summary>
        public bool isRelaxedStato
        {
            get
            {
                if (Math.Abs(_arrayData[7]) < 2)
                {
                    return true;                    
                }
                return false;
            }
        }

        /// <summary>
        /// Wider form of isElasto with bound -4: -5 passes here but not in isElasto; no value
        /// satisfies both this and isRelaxedStato.
        /// </summary>
        public bool isRelaxedElasto
        {
            get
            {
                if (_arrayData[7] < -4)
                {
                    return true;
                }
                return false;
            }
        }
        private double _LastinProzent;

        public double LastinProzent
        {
            get { return _LastinProzent; }
            set { _LastinProzent = value; }
        }

        /// <summary>
        /// A stored value: init sets it to weight times LastinProzent, 0 times 0 there, and nothing
        /// recalculates it when Weight or LastinProzent change later.
        /// </summary>
        private double _load;
        public double Load
        {
            get { return _load; }
            set { _load = value; }
        }

        /// <summary>
        /// The named properties from here are views on fixed ArrayData slots: P1_3_rel is 1,
        /// P3_3_rel 3, Ppos_rel 0, Pbrems_rel 7, KVIPos 14, KVI02 15, KVFmax 16, smax 2, Fv0_abs 18
        /// and P20_rel 19; writing one writes the array slot itself.
        /// </summary>
        public double P1_3_rel
        {
            get { return _arrayData[1]; }
            set { _arrayData[1] = value; }
        }

        public double P3_3_rel
        {
            get { return _arrayData[3]; }
            set { _arrayData[3] = value; }
        }

        public double Ppos_rel
        {
            get { return _arrayData[0]; }
            set { _arrayData[0] = value; }
        }

        /// <summary>
        /// Slot 7 also drives isStato, isElasto and their relaxed forms, so setting it reclassifies
        /// the action.
        /// </summary>
        public double Pbrems_rel
        {
            get { return _arrayData[7]; }
            set { _arrayData[7] = value; }
        }

        public double KVIPos
        {
            get { return _arrayData[14]; }
            set { _arrayData[14] = value; }
        }

        public double KVI02
        {
            get { return _arrayData[15]; }
            set { _arrayData[15] = value; }
        }

        public double KVFmax
        {
            get { return _arrayData[16]; }
            set { _arrayData[16] = value; }
        }

        public double smax
        {
            get { return _arrayData[2]; }
            set { _arrayData[2] = value; }
        }

        public double Fv0_abs
        {
            get { return _arrayData[18]; }
            set { _arrayData[18] = value; }
        }

        public double P20_rel
        {
            get { return _arrayData[19]; }
            set { _arrayData[19] = value; }
        }

        /// <summary>
        /// Nullable per entry, so a parameter can be absent rather than zero; init sets the whole
        /// array to null.
        /// </summary>
        private double?[] _jumpParameter;

        public double?[] JumpParameter
        {
            get { return _jumpParameter; }
            set { _jumpParameter = value; }
        }

        /// <summary>
        /// Copied through ForceCurveData's own copy constructor by the copy constructor, but shared
        /// by ShallowCopy.
        /// </summary>
        private ForceCurveData _forceCurve;

        public ForceCurveData ForceCurve
        {
            get { return _forceCurve; }
            set { _forceCurve = value; }
        }

        private byte[] _binCurve;

        public byte[] BinCurve
        {
            get { return _binCurve; }
            set { _binCurve = value; }
        }

        /// <summary>
        /// Unlike the other arrays, init does not clear it, so it keeps its value through init,
        /// initMin and initMax.
        /// </summary>
        private long[] _marker;

        public long[] Marker
        {
            get { return _marker; }
            set { _marker = value; }
        }

        /// <summary>
        /// Set when the instance is created; init leaves it unchanged, and the copy constructor
        /// overwrites it with the source's time.
        /// </summary>
        private DateTime _jumpTime = DateTime.Now;

        public DateTime JumpTime
        {
            get { return _jumpTime; }
            set { _jumpTime = value; }
        }

        /// <summary>
        /// Defaults to 1000 and, like JumpTime, is not reset by init.
        /// </summary>
        private double _sampleRate = 1000;
        public double SampleRate
        {
            get { return _sampleRate; }
            set { _sampleRate = value; }
        }

        /// <summary>
        /// Replaces ArrayData with a new zeroed array of ArraySize slots rather than clearing the
        /// old one, so a reference held elsewhere keeps the old values. JumpParameter, ForceCurve
        /// and BinCurve become null, while Marker, JumpTime and SampleRate are left as they are.
        /// </summary>
        public void init()
        {

            _ExecutedActionID = Guid.Empty;
            _TestExecutedID = Guid.Empty;
            _gueltig = true;
            _arrayData = new double[ArraySize];
            _weight = 0;


            _Ausfuehrung = ExecutionTypeEnum.undefiniert;


            _LastinProzent = 0;
            _load = _weight * _LastinProzent;


            _jumpParameter = null;
            _forceCurve = null;
            _binCurve = null;

        }

        /// <summary>
        /// Calls init first, then fills every slot with double.MinValue / 2, about -9e307; half the
        /// extreme keeps sums finite, since two such values add up to double.MinValue instead of
        /// negative infinity.
        /// </summary>
        public void initMin()
        {
            init();
            double minvalue = double.MinValue / 2;
            for (int i = 0; i < ArraySize; i++)
            {
                _arrayData[i] = minvalue;
            }


        }

        /// <summary>
        /// Mirror of initMin with double.MaxValue / 2 in every slot; the same halving keeps the sum
        /// of two slots at double.MaxValue instead of infinity.
        /// </summary>
        public void initMax()
        {
            init();
            double maxvalue = double.MaxValue / 2;
            for (int i = 0; i < ArraySize; i++)
            {
                _arrayData[i] = maxvalue;
            }


        }

        /// <summary>
        /// MemberwiseClone copies the fields only: the clone keeps the same ExecutedActionID and
        /// shares ArrayData, JumpParameter, ForceCurve, BinCurve and Marker with this instance, so
        /// writing into one of those arrays shows in both; the copy constructor gives an
        /// independent copy.
        /// </summary>
        public MldAction ShallowCopy()
        {
            return (MldAction)this.MemberwiseClone();

        }

    }
}
