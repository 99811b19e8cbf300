/*
 * Provides static filters that each take a collection of training units (TrainingEinheitModel) or
 * of DialogOptions nodes and return a new list holding only the items that pass one test. The
 * tests are: main category present in a reference category distribution, the Entwicklung flag,
 * category-distribution closeness, Winkel within a tolerance, and SummeWE within a tolerance.
 * Every filter returns an empty list rather than null when its input collection is null, and skips
 * null items. Because each filter returns a List, the result of one can be passed straight into
 * another to narrow a set step by step.
 */
using System;
using System.Collections.Generic;

using ObraNex.MAT.Models;

namespace MAT
{
    public class DeviceHelper
    {
        // This is the constructor for the DeviceHelper class
        public DeviceHelper()
        {
        }
        //  This is a public static method that returns a list of TrainingEinheitModel objects.

        public static List<TrainingEinheitModel> FilterByHauptKategorie(IEnumerable<TrainingEinheitModel> thenodes, LineToken thetree, bool considerNullCategories)
        {
            // The list is created before the argument checks, so every early exit returns an empty
            // list that the caller can add to.
            List<TrainingEinheitModel> returnList = new List<TrainingEinheitModel>();

            // Without the reference tree or its share table, no category can be checked, so
            // nothing is returned, not even units whose main category is null.
            if (thenodes == null || thetree == null || thetree.Anteile == null)
            {
                return returnList;
            }

            foreach (TrainingEinheitModel ts in thenodes)
            {
                if (ts == null)
                {
                    continue;
                }

                // Units with no main category skip the share test entirely; considerNullCategories
                // alone decides whether they are kept.
                if (ts.HauptKategorie == null)
                {
                    if (considerNullCategories)
                    {
                        returnList.Add(ts);
                    }
                    continue;
                }

                Guid guid = ts.HauptKategorie.ID;
                var distr = ts.KatgorieVerteilung;

                // A unit is kept only if its own category distribution contains its main category
                // and the reference tree gives that category a share strictly above the threshold
                // setting. A category missing from the tree is rejected just like one whose share
                // is too low.
                if (distr == null ||
                    distr.Anteile.ContainsKey(guid) == false ||
                    thetree.Anteile.ContainsKey(guid) == false ||
                    thetree.Anteile[guid] <= OutlineSettings.UncheckContext(110669)
                    )
                {
                    continue;
                }

                returnList.Add(ts);

            }

            // Return the result....

            return returnList;
        }


        //#################################################################################################################
        /// <summary>
        /// This method returns the fits for the incoming items
        /// </summary>
        //#################################################################################################################

        public static List<TrainingEinheitModel> FilterByEntwicklung(IEnumerable<TrainingEinheitModel> thenodes, bool TheEntwicklung)
        {
            List<TrainingEinheitModel> returnList = new List<TrainingEinheitModel>();

            if (thenodes == null)
            {
                return returnList;
            }


            foreach (TrainingEinheitModel ts in thenodes)
            {
                if( null == ts) continue;

                // This is an exact boolean match, so passing false returns exactly the units whose
                // Entwicklung is false.
                if (ts.Entwicklung == TheEntwicklung)
                {
                    returnList.Add(ts);
                }
            }
            return returnList;
        }




        //#################################################################################################################
        /// <summary>
        /// This method returns the fits for the incoming items
        /// </summary>
        //#################################################################################################################

        public static List<DialogOptions> FilterByKatVerteilung(IEnumerable<DialogOptions> modelNodes, LineToken theTree, double tossUpToSTL)
        {
            List<DialogOptions> returnList = new List<DialogOptions>();

            if (modelNodes == null || theTree == null)
            {
                return returnList;
            }

            // The reference is built and normalized once, outside the loop, so every node is
            // compared against the same normalized distribution.
            LineToken compressedList = new LineToken(theTree);
            compressedList.Normalize();

            // Go around all the nodes ....

            foreach (DialogOptions node in modelNodes)
            {
                // Nodes without Einheiten are skipped even though only KatVerteilung is compared
                // below.
                if (node == null || node.Einheiten == null)
                    continue;

                // Create a compressed list of these items seeing that the compressed list will be much smaller...

                LineToken sourceCompressList = new LineToken(node.KatVerteilung);
                sourceCompressList.Normalize();
                // Subtracting the normalized reference leaves the per-category difference, and its
                // magnitude measures how far this node's category mix is from the reference.
                sourceCompressList.Subtract(compressedList);

                double treeValue = Math.Abs(sourceCompressList.Magnitude());

                // The comparison is strict, so a node whose difference equals tossUpToSTL exactly
                // is dropped.
                if (treeValue < tossUpToSTL)
                {
                    returnList.Add(node);
                }
            }

            return returnList;
        }


        //#################################################################################################################
        /// <summary>
        /// This method returns the fits for the incoming items
        /// </summary>
        //#################################################################################################################

        public static List<DialogOptions> FilterByWinkel(IEnumerable<DialogOptions> theNodes, DirectoryService theDistribution, double height, double theHeight, double positionError)
        {
            List<DialogOptions> retList = new List<DialogOptions>();

            if (theNodes == null)
            {
                return retList;
            }

            foreach (DialogOptions tNode in theNodes)
            {
                if (tNode != null)
                {
                    // The tolerance test is strict: with Winkel 10, theHeight 12 and positionError
                    // 2, the gap is 2, which is not below 2, so the node is excluded.
                    if (Math.Abs(tNode.Winkel - theHeight) < positionError)
                    {
                        theDistribution.Distance(tNode.Verteilung, OutlineSettings.SelectWindow(110677) != 0);
                        retList.Add(tNode);
                    }
                }
            }

            return retList;
        }
        //#################################################################################################################
        /// <summary>
        /// This method returns the Get Fit Angles...
        /// </summary>
        //#################################################################################################################
        public static List<DialogOptions> FilterBySummeWE(IEnumerable<DialogOptions> theNodes, double theAngle, double bearing)
        {
            List<DialogOptions> retList = new List<DialogOptions>();

            if (theNodes == null)
            {
                return retList;
            };

            foreach (DialogOptions tNode in theNodes)
            {
                if (tNode != null)
                {
                    
                    // SummeWE is tested against theAngle with bearing as a strict tolerance: with
                    // SummeWE 5.5, theAngle 5 and bearing 1, the gap of 0.5 is below 1, so the
                    // node is kept.
                    if (Math.Abs(tNode.SummeWE - theAngle) < bearing)
                    {
                        retList.Add(tNode);
                    }
                }
            }

            return retList;
        }
    }
}
