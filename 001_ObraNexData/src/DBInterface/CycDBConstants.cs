using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace ObraNex.Data.DBInterface
{
    /// <summary>
    /// Holds fixed IDs and colors for test suites, extra test modes and calendar categories. All
    /// members are static, so creating an instance has no effect.
    /// </summary>
    public class CycDBConstants
    {
        /// <summary>Initializes a new instance of the <see cref="CycDBConstants" /> class.</summary>
        public CycDBConstants()
        {
        }

        /// <summary>Settings key of the system templates' content version.</summary>
        public const string ContentVersionKey = "ContentVersion";

        /// <summary>
        /// IDs are compared by value. The name, icon and IsEmptyOrTestSuite lookups below recognise
        /// only LoadedJump, BaseJump, DropJump and Isometric. SeriesJump, BenchTest and Tapping are
        /// in TestSuits but fall through to the placeholder, null or false.
        /// </summary>
        public static readonly Guid LoadedJump = new Guid("22f3438e-3d9c-49c2-a92a-cfb462f0383f");

        public static readonly Guid BaseJump = new Guid("7e7b82b1-883d-436e-8249-f19469c7a364");

        /// <summary>
        /// DropJump maps to the ReactiveJump name and icon, not to a DropJump one.
        /// </summary>
        public static readonly Guid DropJump = new Guid("e48f7b7a-8688-4a7f-b185-7f58a6e4b40b");

        /// <summary>The isometric</summary>
        public static readonly Guid Isometric = new Guid("869175d3-afdb-4b4a-844a-a8251fd41c24");

        /// <summary>The series jump</summary>
        public static readonly Guid SeriesJump = new Guid("c2c6b3ce-c867-4afb-8fb1-2501fffe1ef1");

        /// <summary>The bench test</summary>
        public static readonly Guid BenchTest = new Guid("60635cc6-f759-4a06-9a7d-a6394fdc1ef8");

        /// <summary>The tapping</summary>
        public static readonly Guid Tapping = new Guid("08f5b00a-aecc-4010-8d85-38b47e351746");

        /// <summary>
        /// Extra Testmodus
        /// </summary>
        public static readonly Guid Reaktiv20 = new Guid("e506c403-577d-467f-a6ac-ca41dbe12c98");

        /// <summary>
        /// Extra Testmodus
        /// </summary>
        public static readonly Guid Reaktiv40 = new Guid("e9372bc8-bdb3-4cb7-acaf-692393c1468f");

        /// <summary>
        /// Extra Testmodus
        /// </summary>
        public static readonly Guid Reaktiv60 = new Guid("0c2921a6-b646-4115-99ea-a2826c9789da");

        /// <summary>
        /// Extra Testmodus
        /// </summary>
        public static readonly Guid Iso70 = new Guid("0162b508-e95a-44e3-8891-0b6b260b779a");

        /// <summary>
        /// Extra Testmodus
        /// </summary>
        public static readonly Guid Iso100 = new Guid("93edd4d8-77f5-4185-979a-b03b904f34d8");

        /// <summary>
        /// Extra Testmodus
        /// </summary>
        public static readonly Guid Iso70Left = new Guid("6d25c4b1-4f17-474c-a6b8-5162d7b67cc9");

        /// <summary>
        /// Extra Testmodus
        /// </summary>
        public static readonly Guid Iso70Right = new Guid("e182c52b-5144-47d4-8b9d-17089f155b31");

        /// <summary>
        /// Extra Testmodus
        /// </summary>
        public static readonly Guid Iso100Left = new Guid("a94ca8dc-1fa3-46c8-9063-4025118eda9a");

        /// <summary>
        /// Extra Testmodus
        /// </summary>
        public static readonly Guid Iso100Right = new Guid("d6524ace-7458-48cf-8124-3ef1f0351cb0");

        /// <summary>
        /// Extra Testmodus
        /// </summary>
        public static readonly Guid EinbeinigLinks = new Guid("f1489657-edba-4b03-bd19-412b1fb13241");

        /// <summary>
        /// Extra Testmodus
        /// </summary>
        public static readonly Guid EinbeinigRechts = new Guid("99080c42-5a39-4e5b-ae84-46fb64b2e12b");

        /// <summary>
        /// Alle Test-Suiten
        /// </summary>
        public static readonly HashSet<Guid> TestSuits = new HashSet<Guid>() { LoadedJump, BaseJump, DropJump, Isometric, SeriesJump, BenchTest, Tapping };

        /// <summary>
        /// Alle Extra Testmodi
        /// </summary>
        public static readonly HashSet<Guid> ExtraActionTypes = new HashSet<Guid>() { Reaktiv20, Reaktiv40, Reaktiv60, Iso70, Iso70Left, Iso70Right, Iso100, Iso100Left, Iso100Right, EinbeinigLinks, EinbeinigRechts };

        /// <summary>
        /// Eine Liste mit den Standartfarben der allgemeinen Termine
        /// </summary>
        public static IReadOnlyList<Color> AllgemeinerTerminColors => new Color[] { Color.FromRgb(255, 229, 196), Color.FromRgb(168, 152, 130), Color.FromRgb(192, 196, 255), Color.FromRgb(115, 129, 168), Color.FromRgb(255, 194, 240), Color.FromRgb(168, 128, 158) };

        /// <summary>
        /// ID der Kategorie Transferphase
        /// </summary>
        public static Guid TransferphaseKategorie = new Guid("E28BA359-A2BD-452C-BB0D-5B23FED528E9");

        /// <summary>
        /// ID der Kategorie Entwicklungsphase
        /// </summary>
        public static Guid EntwicklungsphaseKategorie = new Guid("F28F0B8B-C207-4953-B2DC-1E65C5372779");

        /// <summary>
        /// ID der Kategorie freie Phase
        /// </summary>
        public static Guid FreiePhaseKategorie = new Guid("21050529-E07D-4B42-9149-A8FDC3271805");

        /// <summary>
        /// ID der Kategorie Wettkampfphase
        /// </summary>
        public static Guid WettkampfphaseKategorie = new Guid("E5E8137D-5625-42E2-8C72-785AE3803E6B");

        /// <summary>
        /// ID der Testkategorie
        /// </summary>
        public static Guid TestKategorie
        {
            // Builds a new Guid on every read. Each value compares equal, so callers can cache it.
            get
            {
                return new Guid("C3C93136-B733-4CB7-8E7D-59CE2C671818");
            }
        }

        /// <summary>
        /// ID der Kategorie geplanter Tests
        /// </summary>
        public static Guid GeplanterTestKategorie
        {
            get
            {
                return new Guid("EDE02247-EB4B-4D19-A413-2CC5C6BFD1ED");
            }
        }

        /// <summary>
        /// ID der Allgemeinkategorien
        /// </summary>
        public static IReadOnlyList<Guid> AllgemeinKategorien
        {
            get
            {
                // Returns a fresh array on every read. A caller that casts it back to an array and
                // changes it only alters its own copy.
                return new Guid[] { new Guid("B628604F-FD8F-4DE8-8E29-020401BCC608"), new Guid("A66282CC-9BC9-4606-A100-733F09CA4217"), new Guid("B6C6608C-BEB2-486D-B9EB-2242FE3CCCC3"), new Guid("566A0561-12A9-4AA9-AB3A-14EF91376C0F"), new Guid("03F265C2-0F1F-4375-BAC9-6170E4618C15"), new Guid("3165CBDF-5BBC-4950-99C9-CC72EE9A230E") };
            }
        }

        /// <summary>
        /// ID der Trainingseinheiten
        /// </summary>
        public static Guid TrainingseinheitKategorie
        {
            get
            {
                return new Guid("042E57A0-FD22-4CA8-A799-FE1346A08F31");
            }
        }

        /// <summary>
        /// ID der Wettkämpfe
        /// </summary>
        public static Guid WettkampfKategorie
        {
            get
            {
                return new Guid("703A879A-63B4-4ABA-B919-AF026FD1677A");
            }
        }

        /// <summary>
        /// Farbe des Wettkampfes
        /// </summary>
        public static Color WettkampfColor
        {
            get
            {
                // Color is a struct, so every read returns an independent value.
                return Color.FromRgb(237, 95, 95);
            }
        }

        /// <summary>
        /// Farbe des Tests
        /// </summary>
        public static Color TestColor
        {
            get
            {
                return Color.FromRgb(201, 214, 148);
            }
        }

        /// <summary>
        /// Gibt den Namen der TestSuite zurück, welche durch die Guid id identifiziert wird.
        /// </summary>
        /// <param name="testSuiteID">
        /// <para>Die Guid der TestSuite</para>
        /// <para>kann auch nicht-existieren (z.B. Guid.Empty) sein</para>
        /// </param>
        /// <returns>
        /// <para>Den Namen der TestSuite oder einen Platzhalternamen wenn die Guid nicht zuzuordnen ist</para>
        /// </returns>
        public static string GetTestSuiteName(Guid testSuiteID)
        {
            // Any ID not matched below, including Guid.Empty, gets the placeholder name.
            if (testSuiteID == LoadedJump)
            {
                return Strings.General_LoadedJump;
            }

            if (testSuiteID == BaseJump)
            {
                return Strings.General_BaseJump;
            }

            if (testSuiteID == DropJump)
            {
                return Strings.General_ReactiveJump;
            }

            if (testSuiteID == Isometric)
            {
                return Strings.General_Isometric;
            }

            return Strings.CycDBConstants_UnknownTestSuiteName;
        }

        /// <summary>
        /// Gibt ein passendes Icon für eine TestSuite zurück.
        /// </summary>
        /// <param name="testSuiteID">Die Guid der TestSuite.</param>
        /// <returns>Das gewünschte Icon als Objekt oder null</returns>
        public static object GetTestSuiteIcon(Guid testSuiteID)
        {
            // Inside this class, new LoadedJump() names the marker class in the namespace, not the
            // Guid field. An object creation expression only looks up types. Unknown IDs return
            // null, so callers must check for it.
            if (testSuiteID == LoadedJump)
            {
                return new LoadedJump();
            }

            if (testSuiteID == BaseJump)
            {
                return new BaseJump();
            }

            if (testSuiteID == DropJump)
            {
                return new ReactiveJump();
            }

            if (testSuiteID == Isometric)
            {
                return new IsometricTest();
            }

            return null;
        }

        /// <summary>
        /// Gibt true wenn die übergebene Id eine leere Id oder eine Test-Suite ist
        /// </summary>
        /// <param name="id">Die zu prüfende Id</param>
        /// <returns>true bei leerer Id oder Test-Suite</returns>
        public static bool IsEmptyOrTestSuite(Guid id)
        {
            // Guid.Empty counts as true here, so a missing suite ID behaves like a test-suite ID.
            return id == Guid.Empty || id == LoadedJump || id == BaseJump || id == DropJump || id == Isometric;
        }

        /// <summary>
        /// Gibt die Rahmenfarbe einer Phase zurück.
        /// </summary>
        /// <param name="id">Die Phasenkategorie-Id</param>
        /// <returns>Die Farbe als System.Windows.Media.Color</returns>
        public static Color GetPhaseColor(Guid id)
        {
            // The phase category IDs are public non-readonly fields. Reassigning one changes which
            // IDs match here.
            if (id == WettkampfphaseKategorie)
            {
                return Color.FromRgb(202, 255, 223);
            }

            if (id == TransferphaseKategorie)
            {
                return Color.FromRgb(171, 216, 186);
            }

            if (id == EntwicklungsphaseKategorie)
            {
                return Color.FromRgb(135, 178, 149);
            }

            if (id == FreiePhaseKategorie)
            {
                return Color.FromRgb(112, 140, 121);
            }

            // Unknown IDs, including Guid.Empty, get the Silver frame.
            return Colors.Silver;
        }
    }

    /// <summary>
    /// Dummy
    /// </summary>
    public class LoadedJump
    {
    }

    /// <summary>
    /// Dummy
    /// </summary>
    public class BaseJump
    {
    }

    /// <summary>
    /// Dummy
    /// </summary>
    public class ReactiveJump
    {
    }

    /// <summary>
    /// Dummy
    /// </summary>
    public class IsometricTest
    {
    }
}
