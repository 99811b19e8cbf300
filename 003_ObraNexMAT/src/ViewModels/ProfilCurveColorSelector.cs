/*
 * Holds two separate color tables for chart series. The first is _series, keyed by test type and
 * then by execution type name or legend text; GetColorForSeries reads it. The second is
 * ColorsForTestTypes, which holds ColorPerTestType objects for the profile curve series names and
 * is exposed to other code in the assembly. Both tables are built once in the constructor from six
 * colors set in the static constructor. Most keys are localized resource strings, so a lookup only
 * matches text produced under the same culture as the table.
 */
using ObraNex.Data.ORM;
using System.Collections.Generic;
using System.Windows.Media;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// provides the color for a given test type's series
    /// </summary>
    internal class ProfilCurveColorSelector
    {
        /// <summary>
        /// These are set in the static constructor, which the runtime runs before the first
        /// instance constructor, so the tables built below never capture unset colors.
        /// </summary>
        private static readonly Color LIGHT_BLUE;
        private static readonly Color DARK_BLUE;
        private static readonly Color RED;
        private static readonly Color ORANGE;
        private static readonly Color GREEN;
        private static readonly Color PINK;

        /// <summary>
        /// Keyed by test type. AddToDictionary uses Add, so building an entry for the same test
        /// type twice throws ArgumentException.
        /// </summary>
        internal readonly Dictionary<TestType, ColorPerTestType> ColorsForTestTypes;
        /// <summary>
        /// This is the read-only view used by GetColorForSeries. For LoadedJump the keys are enum
        /// member names produced by ToString; the other test types use resource strings.
        /// </summary>
        private readonly IReadOnlyDictionary<TestType, IReadOnlyDictionary<string, Color>> _series;

        /// <summary>
        /// Creates a new <see cref="ProfilCurveColorSelector"/> object.
        /// </summary>
        public ProfilCurveColorSelector()
        {
            ColorsForTestTypes = new Dictionary<TestType, ColorPerTestType>();
            // Collection initializers call Add. If two resource strings within one test type
            // resolve to the same text under the current culture, construction throws
            // ArgumentException.
            _series = new Dictionary<TestType, IReadOnlyDictionary<string, Color>>
            {
                {
                    TestType.LoadedJump, new Dictionary<string, Color>
                    {
                        {MldAction.ExecutionTypeEnum.einbeinLinks.ToString(), RED},
                        {MldAction.ExecutionTypeEnum.einbeinRechts.ToString(), DARK_BLUE}
                    }
                },
                {
                    TestType.BaseJump, new Dictionary<string, Color>
                    {
                        {Strings.TestDetailDiagrammViewModel_Basejump_Legende_Beidbeinig, GREEN},
                        {Strings.TestDetailDiagrammViewModel_Basejump_Legende_Links, LIGHT_BLUE},
                        {Strings.TestDetailDiagrammViewModel_Basejump_Legende_Rechts, ORANGE},
                    }
                },
                {
                    TestType.ReactiveJump, new Dictionary<string, Color>
                    {
                        {Strings.TestDetailDiagrammViewModel_ReactiveJump_Legend_Reaktiv, RED},
                    }
                },
                {
                    TestType.Isometric, new Dictionary<string, Color>
                    {
                        {Strings.TestDetailDiagrammViewModel_Isometric_Legende_70Grad, RED},
                        {Strings.TestDetailDiagrammViewModel_Isometric_Legende_100Grad, DARK_BLUE},
                    }
                }
            };

            // Each factory returns a different test type, so these four Add calls succeed.
            // Repeating one of the types would throw.
            AddToDictionary(CreateColorsForLoadedJump());
            AddToDictionary(CreateColorsForBaseJump());
            AddToDictionary(CreateColorsReactiveJump());
            AddToDictionary(CreateColorsForIsometricJump());
        }

        static ProfilCurveColorSelector()
        {
            LIGHT_BLUE = Color.FromRgb(0xb8, 0xe1, 0xff);
            DARK_BLUE = Color.FromRgb(0x00, 0x81, 0xc6);
            RED = Color.FromRgb(0xe3, 0x00, 0x0f);
            ORANGE = Color.FromRgb(0xf1, 0x77, 0x16);
            GREEN = Color.FromRgb(0x00, 0xb3, 0x2f);
            PINK = Color.FromRgb(0xf1, 0x4e, 0xad);
        }

        /// <summary>
        /// get the color of the curve line for a given series in the chart
        /// </summary>
        /// <param name="testType">type to show</param>
        /// <param name="series">name of series</param>
        /// <returns>color of the new line or black as an error indicator</returns>
        public Color GetColorForSeries(TestType testType, string series)
        {
            // Two-step lookup: for example, (ReactiveJump, reactive legend text) returns RED. An
            // unknown test type, or a series string missing from the table such as text from
            // another culture, falls through to black. A null series throws from TryGetValue.
            if (_series.TryGetValue(testType, out var colorsForTestType))
            {
                if (colorsForTestType.TryGetValue(series, out var colorToUse)) // may fail on improper translations
                {
                    return colorToUse;
                }
            }

            return Colors.Black;
        }

        /// <summary>
        /// Uses Add, so a duplicate test type throws rather than overwriting the existing entry.
        /// </summary>
        private void AddToDictionary(ColorPerTestType colorPerTestType)
        {
            ColorsForTestTypes.Add(colorPerTestType.TestType, colorPerTestType);
        }

        /// <summary>
        /// The factories share one palette order: the first key gets RED, the second DARK_BLUE,
        /// then ORANGE and LIGHT_BLUE.
        /// </summary>
        private ColorPerTestType CreateColorsForLoadedJump()
        {
            return new ColorPerTestType( TestType.LoadedJump,
                new Dictionary<string, Color>
                {
                    {Strings.ProfilCurveViewModel_LoadedJump_Stato100, RED},
                    {Strings.ProfilCurveViewModel_LoadedJump_Elasto100, DARK_BLUE},
                    {Strings.ProfilCurveViewModel_LoadedJump_StatoLoad, ORANGE},
                    {Strings.ProfilCurveViewModel_LoadedJump_ElastoLoad, LIGHT_BLUE},
                });
        }

        private ColorPerTestType CreateColorsForBaseJump()
        {
            return new ColorPerTestType( TestType.BaseJump,
                new Dictionary<string, Color>
                {
                    {Strings.ProfilCurveViewModel_BaseJump_Stato, RED},
                    {Strings.ProfilCurveViewModel_BaseJump_Elasto, DARK_BLUE},
                    {Strings.ProfilCurveViewModel_BaseJump_Rechts, ORANGE},
                    {Strings.ProfilCurveViewModel_BaseJump_Links, LIGHT_BLUE},
                });
        }

        private ColorPerTestType CreateColorsReactiveJump()
        {
            return new ColorPerTestType( TestType.ReactiveJump,
                new Dictionary<string, Color>
                {
                    {Strings.ProfilCurveViewModel_ReactiveJump_20cm, RED},
                    {Strings.ProfilCurveViewModel_ReactiveJump_40cm, DARK_BLUE},
                    {Strings.ProfilCurveViewModel_ReactiveJump_60cm, ORANGE},
                });
        }

        /// <summary>
        /// Six series, with 70 and 100 variants for each stance. This is the only factory that uses
        /// GREEN and PINK.
        /// </summary>
        private ColorPerTestType CreateColorsForIsometricJump()
        {
            return new ColorPerTestType(TestType.Isometric,
                new Dictionary<string, Color>
                {
                    {Strings.ProfilCurveViewModel_Isometric_Beidbeinig70, RED },
                    {Strings.ProfilCurveViewModel_Isometric_Beidbeinig100, DARK_BLUE },
                    {Strings.ProfilCurveViewModel_Isometric_Rechts70, ORANGE },
                    {Strings.ProfilCurveViewModel_Isometric_Rechts100, LIGHT_BLUE },
                    {Strings.ProfilCurveViewModel_Isometric_Links70, GREEN },
                    {Strings.ProfilCurveViewModel_Isometric_Links100, PINK },
                });
        }
    }
}
