using System;
using System.Collections.Generic;
using SharedResources;
using SharedResources.Properties;

namespace DALTEDOR.Model
{
    public static class ModelMethods
    {
        /// <summary>
        /// Name of the "none" property, the group that groups nothing.
        /// </summary>
        public static string PropertyNone => Resources.PF_None;

        /// <summary>
        /// Positions along a bar at which its forces are given: end A and end B.
        /// </summary>
        public static readonly string[] PossibleBarForcesPositions = { Resources.EndA, Resources.EndB };

        /// <summary>
        /// Faces of a plate at which its results are given: top and bottom.
        /// </summary>
        public static readonly string[] PlaneElementPoints = { Resources.Top, Resources.Bottom };

        /// <summary>
        /// Name of the Femap result category that stands for the given one.
        /// </summary>
        public static string FemapEquivalentResultTypeToString(Common.CategoryResultType category)
        {
            return Common.EnumExtention.GetDescription(category);
        }

        /// <summary>
        /// Uses a lookup array sized maxIdFromIds1+1, so every ID in ids1 must be between 0 and
        /// that maximum. IDs in ids2 past the array are skipped. Duplicates in ids2 are kept. For
        /// example, ids1 {2,5}, max 5, ids2 {5,9,2} gives [5,2].
        /// </summary>
        public static List<int> GetCommonIDsFor2Arrays(int[] ids1, int maxIdFromIds1, int[] ids2)
        {
            var requaredArray = new int[maxIdFromIds1 + 1];

            foreach (var element in ids1)
            {
                requaredArray[element] = 1;
            }

            var commonIDs = new List<int>();


            for (var i = 0; i <= ids2.Length - 1; i++)
            {
                if (!(ids2[i] < requaredArray.Length))
                {
                    continue;
                }

                if (requaredArray[ids2[i]] == 1)
                {
                    commonIDs.Add(ids2[i]);
                }
            }

            return commonIDs;
        }

        public static string GetPointDescription(int index)
        {
            string description;

            if (index < 0)
            {
                description = Resources.PF_None;
            }
            else if (index < 4)
            {
                description = (index + 1) + " I / " + Convert.ToString(Resources.Top);
            }
            else if (index < 8)
            {
                description = (index % 4 + 1) + " J / " + Resources.Bottom;
            }
            else
            {
                if (index == 8)
                {
                    description = Resources.EndA + " / " +
                                   Resources.Top;
                }
                else if (index == 9)
                {
                    description = Resources.EndB + " / " +
                                   Resources.Bottom;
                }
                else if (index == 10)
                {
                    description = Convert.ToString(Resources.Femap_Total);
                }
                else
                {
                    description = Convert.ToString(Resources.PF_None);
                }
            }

            return description;
        }

        public static List<int> Clone(this List<int> source)
        {
            return new List<int>(source);
        }
    }
}
