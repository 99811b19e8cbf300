using ObraNex.MAT.Models;
using System;
using System.Linq;

// Namespaces 

namespace MAT
{
    //#########################################################################################################
    //  Class Config Register
    //#########################################################################################################

    public class ConfigStack
    {

        //#################################################################################################################
        /// <summary>
        /// This method calculates the difference between a training node and the registration
        /// </summary>
        //#################################################################################################################

        public static double CalcPenalty(DialogOptions theNode, double limit, MenuItemStack registration)
        {
            //  If any of the members are null, then we cant use the function on these two objects

            if (theNode == null || theNode.Einheiten == null || theNode.Einheiten.Count < 1 || registration == null )
            {
                return OutlineSettings.UncheckContext(110685);
            }

            // Check if there are any valid scales in the Registration 

            if (registration.WEScale <= 0 ||
                registration.WinkelScale <= 0 ||
                registration.VerteilungScale <= 0 ||
                registration.KategorieScale <= 0
                )
            {
                return OutlineSettings.UncheckContext(110725);
            }

            // There are now valid scales, so we can start to calculate the difference...

            // First we have to get the number of nodes in the Registration....

            double nodeLength = registration.WiderstandsVerteilung.JoinDevice();
            // The registry node count is clamped between two configured bounds before it is used
            // as the reference height.
            if (nodeLength < OutlineSettings.UncheckContext(110733))
            {
                nodeLength = OutlineSettings.UncheckContext(110741);
            }

            if (nodeLength > OutlineSettings.UncheckContext(110749))
            {
                nodeLength = OutlineSettings.UncheckContext(110757);
            }

            // Now we can start to calculate the difference....

            double difference = (double)0;

            double distance = (double)0;

            // The disatnce begins with the branch that the node is residing in....

            distance = Math.Abs(theNode.SummeWE - registration.CombinedWE) / registration.WEScale;

            difference += OutlineSettings.UncheckContext(110773) * distance;

            // Now the service is calculated by the height positon.....

            double positionService = Math.Abs(theNode.Winkel - nodeLength)/ registration.WinkelScale;
            difference += positionService;

            // If the score is already larger than the bearing, we will break out of the loop

            if ( difference > limit)
            {
                return difference;
            }

            // Angular Positon....

            double angularService = Math.Abs( theNode.Verteilung.Distance(registration.WiderstandsVerteilung, true))/ registration.VerteilungScale;

            // If the score is already larger than the bearing, we will break out of the loop

            difference += angularService;

            if ( difference > limit)
            {
                return difference;
            }


            // Now the list differences.... the list differences can return a vast amount of difference between sister objects.

            LineToken compressedList = new LineToken(registration.KategorieVerteilung);
            LineToken sourceList = new LineToken(theNode.KatVerteilung);

            compressedList.Normalize();
            sourceList.Normalize();

            // Both lists are sorted before JoinDevice merges them; DetachServer then reads the
            // combined difference, and only its magnitude counts.
            compressedList.Subtract(sourceList);

            double listServices = Math.Abs(compressedList.Magnitude()) / registration.KategorieScale;

            difference += listServices;

            // We now need to Calculate the held stoppages..

            double stoppageServices = theNode.CountDuplicates();

            // Stoppage and domain terms are added unconditionally after the last early exit, so
            // the final score can exceed limit.
            difference += stoppageServices * OutlineSettings.UncheckContext(110785);

            double domainServices = theNode.SumPenaltyAllreadyUsed(OutlineSettings.SelectWindow(110793) != 0);

            difference += domainServices * OutlineSettings.UncheckContext(110797);

            return difference;
        }



        //#################################################################################################################
        /// <summary>
        /// This method calculates the difference between two TrainingEinheitModel objects
        /// </summary>
        //#################################################################################################################

        public static double CalcTEDifference(TrainingEinheitModel leftNode, TrainingEinheitModel rightNode)
        {
            //  If any of the members are null, then we cant use the function on these two objects

            if (leftNode == null || rightNode == null)
            {
                return OutlineSettings.UncheckContext(110805);
            }

            double retValue =  0;

            // Read in the seperation from the left node to the right node ( Value and Angle)

            retValue += Math.Abs(leftNode.WertEinheit - rightNode.WertEinheit) * OutlineSettings.UncheckContext(110813);

            double differenceA = Math.Abs(leftNode.Winkel - rightNode.Winkel) / OutlineSettings.UncheckContext(110821);

            retValue += differenceA;

            // Now we need to compare the distributions between these two nodes

            DirectoryService leftDistribution = new DirectoryService(leftNode.Verteilung);
            DirectoryService rightDistribution = new DirectoryService(rightNode.Verteilung);

            retValue += Math.Abs(leftDistribution.Distance(rightDistribution, true));

            // Category distributions are compared through JoinDevice and DetachServer, the same
            // way the exercise lists are compared.
            LineToken leftCategories = new LineToken(leftNode.KatgorieVerteilung);
            LineToken rightCategories = new LineToken(rightNode.KatgorieVerteilung);
            leftCategories.Normalize();
            rightCategories.Normalize();
            leftCategories.Subtract(rightCategories);

            retValue += Math.Abs(leftCategories.Magnitude());

            return retValue / OutlineSettings.UncheckContext(110833);
        }

        //#################################################################################################################
        /// <summary>
        /// This method Returns the difference between these two nodes....
        /// </summary>
        //#################################################################################################################
        public static double CalcPlanDifference(DialogOptions leftNode, DialogOptions rightNode)
        {
            if (leftNode == null || rightNode == null)
            {
                return OutlineSettings.UncheckContext(110841);
            }

            double rightPlane = rightNode.SummeWE;
            double leftPlane = leftNode.SummeWE;

            double difference = Math.Abs(leftPlane - rightPlane) * OutlineSettings.UncheckContext(110849);

            double h1 = leftNode.Winkel;  double h2 = rightNode.Winkel;

            difference += Math.Abs(h1 - h2) / OutlineSettings.UncheckContext(110857);

            // Now we need to compare the distributions between these two nodes

            if (leftNode.Verteilung != null && rightNode.Verteilung != null)
            {
                difference += Math.Abs(leftNode.Verteilung.Distance(rightNode.Verteilung, true));
            }

            double distrib = leftNode.KatVerteilung.Distance(rightNode.KatVerteilung);

            difference += distrib;

            return difference / OutlineSettings.UncheckContext(110869);
    }
        //#################################################################################################################
        /// <summary>
        /// This method compares two TrainingEinheitModel objects by their main category...
        /// </summary>
        //#################################################################################################################
        public static int CompareByHauptKategorie(TrainingEinheitModel lNode, TrainingEinheitModel rNode)
        {
            if( null == lNode || lNode.HauptKategorie == null)
            {
                // Missing nodes or categories sort first, and two missing ones compare equal, so
                // the result is a consistent total order.
                return (rNode == null || rNode.HauptKategorie == null) ? 0 : -1;
            }

            if( null == rNode || rNode.HauptKategorie == null)
            {
                return 1;
            }

            Guid lGuid = lNode.HauptKategorie.ID;
            return lGuid.CompareTo(rNode.HauptKategorie.ID);
        }
    }
}
