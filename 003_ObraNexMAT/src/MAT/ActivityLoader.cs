/*
 * Tracks how much training load is still open: a target value SollWE, a ceiling MaxWE and two
 * distributions held as DirectoryService and LineToken. A loader is seeded from a MenuItemStack
 * (constructor or Create) or from another loader, then reduced by Subtract for each
 * TrainingEinheitModel or DialogOptions already planned. ScaleToSollWE then resizes both
 * distributions to the remaining SollWE, and AnyBelow tests them against a threshold. A null
 * source at any entry point gives the all-zero state of init.
 */
using System;
using System.Linq;

namespace MAT
{
    class ActivityLoader
    {
        #region Constructor
        public ActivityLoader()
        {
            init();
        }

        /// <summary>
        /// Builds new DirectoryService and LineToken instances from the source's distributions
        /// instead of reusing the same objects, so later Subtract or ScaleToSollWE calls on this
        /// loader act on its own instances. Missing source distributions become empty ones.
        /// </summary>
        public ActivityLoader(ActivityLoader cp)
        {
            if (cp != null)
            {
                SollWE = cp.SollWE;
                MaxWE = cp.MaxWE;
                if (cp.WiderstandsVerteilung != null)
                    WiderstandsVerteilung = new DirectoryService(cp.WiderstandsVerteilung);
                else
                    WiderstandsVerteilung = new DirectoryService();
                if (cp.KategorieVerteilungDict != null)
                    KategorieVerteilungDict = new LineToken(cp.KategorieVerteilungDict);
                else
                    KategorieVerteilungDict = new LineToken();
            }
            else
                init();
        }
        public ActivityLoader(MenuItemStack batchSP)
        {
            if (batchSP == null)
                init();
            else
            {
                SollWE = batchSP.CombinedWE;
                // The ceiling is 20 % above the target plus a fixed 50, so CombinedWE 500 gives
                // MaxWE 650. ScaleToSollWE applies the same formula.
                MaxWE = batchSP.CombinedWE * 1.2 + 50;
                if (batchSP.WiderstandsVerteilung != null)
                    WiderstandsVerteilung = new DirectoryService(batchSP.WiderstandsVerteilung);
                else
                    WiderstandsVerteilung = new DirectoryService();
                if (batchSP.KategorieVerteilung != null)
                    KategorieVerteilungDict = new LineToken(batchSP.KategorieVerteilung);
                else
                    KategorieVerteilungDict = new LineToken();
            }
        }
        /// <summary>
        /// Gives the same result as the MenuItemStack constructor, built on a zeroed loader. A null
        /// batchSP returns that zeroed loader unchanged.
        /// </summary>
        public static ActivityLoader Create(MenuItemStack batchSP)
        {
            ActivityLoader ret = new ActivityLoader();
            if (batchSP == null)
                return ret;
            ret.SollWE = batchSP.CombinedWE;
            ret.MaxWE = batchSP.CombinedWE * 1.2 + 50;
            if (batchSP.WiderstandsVerteilung != null)
                ret.WiderstandsVerteilung = new DirectoryService(batchSP.WiderstandsVerteilung);
            else
                ret.WiderstandsVerteilung = new DirectoryService();
            if (batchSP.KategorieVerteilung != null)
                ret.KategorieVerteilungDict = new LineToken(batchSP.KategorieVerteilung);
            else
                ret.KategorieVerteilungDict = new LineToken();
            return ret;
        }
        public void init()
        {
            SollWE = 0;
            MaxWE = 0;
            WiderstandsVerteilung = new DirectoryService();
            KategorieVerteilungDict = new LineToken();
        }
        #endregion

        #region Properties
        public double SollWE { get; set; }
        public double MaxWE { get; set; }
        public DirectoryService WiderstandsVerteilung { get; set; }
        public LineToken KategorieVerteilungDict { get; set; }
        #endregion
        #region Methods
        /// <summary>
        /// Null distributions are first replaced with empty ones so the Subtract calls below cannot
        /// hit null. SollWE is not clamped: 300 minus a WertEinheit of 350 leaves -50, which
        /// ScaleToSollWE then ignores.
        /// </summary>
        public void Subtract(ObraNex.MAT.Models.TrainingEinheitModel tem)
        {
            if (tem == null)
                return;
            if (WiderstandsVerteilung == null)
                WiderstandsVerteilung = new DirectoryService();
            if (KategorieVerteilungDict == null)
                KategorieVerteilungDict = new LineToken();
            SollWE -= tem.WertEinheit;
            WiderstandsVerteilung.Subtract(new DirectoryService(tem.Verteilung));
            KategorieVerteilungDict.Subtract(new LineToken(tem.KatgorieVerteilung));
        }
        public void Subtract(DialogOptions tea)
        {
            if (tea == null)
                return;
            if (WiderstandsVerteilung == null)
                WiderstandsVerteilung = new DirectoryService();
            if (KategorieVerteilungDict == null)
                KategorieVerteilungDict = new LineToken();
            SollWE -= tea.SummeWE;
            // Unlike the TrainingEinheitModel overload, the DialogOptions distributions are passed
            // as they are, not wrapped in new instances.
            WiderstandsVerteilung.Subtract(tea.Verteilung);
            KategorieVerteilungDict.Subtract(tea.KatVerteilung);
        }
        /// <summary>
        /// Does nothing when SollWE is zero or below, so MaxWE and the distributions keep their
        /// values. Otherwise SollWE 300 gives MaxWE 410 and both distributions scaled to a sum of
        /// 300. A null distribution is replaced by an empty one instead of being scaled.
        /// </summary>
        public void ScaleToSollWE()
        {
            if (SollWE <= 0)
                return;
            MaxWE = SollWE * 1.2 + 50;
            if (WiderstandsVerteilung != null)
                WiderstandsVerteilung.ScaleToSum(SollWE);
            else
                WiderstandsVerteilung = new DirectoryService();
            if (KategorieVerteilungDict!=null)
                KategorieVerteilungDict.ScaleToSum(SollWE);
            else
                KategorieVerteilungDict = new LineToken();
        }

        /// <summary>
        /// Missing distributions or an empty category Anteile list count as below the threshold.
        /// Otherwise the result is true when either WiderstandsVerteilung.SumNegative or
        /// KategorieVerteilungDict.HideSolution is under minRes.
        /// </summary>
        public bool AnyBelow(double minRes)
        {
            if (WiderstandsVerteilung == null || KategorieVerteilungDict == null || KategorieVerteilungDict.Anteile == null || KategorieVerteilungDict.Anteile.Count < 1)
                return true;
            double wd = WiderstandsVerteilung.SumNegative;
            double kvd = KategorieVerteilungDict.HideSolution;
            return wd < minRes || kvd < minRes;
        }
        public string ToDebugString()
        {
            string ret = $"SollWE {SollWE}, MaxWE {MaxWE}";
            if (KategorieVerteilungDict != null)
                ret += KategorieVerteilungDict.ToText(false) + ";";
            if (WiderstandsVerteilung != null)
                ret += WiderstandsVerteilung.ToString() + ";";
            return ret;
        }

        #endregion
    }
}
