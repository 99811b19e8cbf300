/*
 * Builds a new list of TrainingEinheitModel copies made with the copy constructor, drops null
 * entries, and can register every copy in a TEMCacheModel.
 */
namespace ObraNex.MAT.Models.Training
{
    using DevExpress.Data.Mask;
    using ObraNex.Data.ORM;
    using System.Collections.Generic;

    public class TrainingModelTools
    {
      
        public TrainingModelTools()
        {
        }

        /// <summary>Erstellt eine Kopie der <see cref="TrainingEinheitModel"/> mit allen Untereinheiten und ORMs.</summary>
        public static List<TrainingEinheitModel> createDeepTEListCopy(List<TrainingEinheitModel> teList, TEMCacheModel temCache = null)
        {
            // A null list gives null rather than an empty list, while a list that holds only nulls
            // gives an empty list.
            if (teList == null)
            {
                return null;
            }
            List<TrainingEinheitModel> teListNew = new List<TrainingEinheitModel>();
            TrainingEinheitModel teNew = null;
            foreach (TrainingEinheitModel teOld in teList)
            {
                if (teOld != null)
                {
                    teNew = new TrainingEinheitModel(teOld);
                    teListNew.Add(teNew);
                    // Only the new copies go into the cache, never the original units.
                    if (temCache != null)
                    {
                        temCache.addTrainingEinheit(teNew); // Taucht immer nur einmal auf.
                    }
                }
            }
            return teListNew;
        }
    }
}
