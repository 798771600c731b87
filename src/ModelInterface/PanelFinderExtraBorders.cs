/*
 * Keeps groups of border ids, with each group's border type stored at the same index of a parallel
 * list. Adding, removing, cloning and loading all change both lists together, so the indexes stay
 * paired. Save writes the group count and then, for each group, its type, its size and its ids.
 * LoadData reads back in that same order.
 */
using System.Collections.Generic;
using System.IO;
using Common;
using ModelInterface;

namespace ModelInterface
{
    public class PanelFinderExtraBorders : ISave
    {
        public List<List<int>> BordersGroups = new List<List<int>>();
        public List<PanelFinderBorderType> BordersGroupsTypes = new List<PanelFinderBorderType>();

        /// <summary>
        /// Copies the ids into a new list, so later changes to the caller's list do not reach the
        /// stored group.
        /// </summary>
        public void AddNewBorderGroup(List<int> borders, PanelFinderBorderType borderType)
        {
            BordersGroups.Add(new List<int>());
            foreach (int border in borders)
            {
                BordersGroups[BordersGroups.Count - 1].Add(border);
            }
            BordersGroupsTypes.Add(borderType);
        }

        public PanelFinderExtraBorders Clone()
        {
            PanelFinderExtraBorders pfeb = new PanelFinderExtraBorders();
            for (int i = 0; i < BordersGroups.Count; i++)
            {
                pfeb.AddNewBorderGroup(BordersGroups[i], BordersGroupsTypes[i]);
            }
            return pfeb;
        }

        public void RemoveBorderGroup(int index)
        {
            // Only indexes past the end are ignored; a negative index makes RemoveAt throw.
            if (index >= BordersGroups.Count)
                return;
            BordersGroups.RemoveAt(index);
            BordersGroupsTypes.RemoveAt(index);
        }

        public bool Save(BinaryWriter bwriter)
        {
            bwriter.Write(BordersGroups.Count);
            for (int i = 0; i < BordersGroups.Count; i++)
            {
                bwriter.Write((int)(BordersGroupsTypes[i]));
                bwriter.Write(BordersGroups[i].Count);
                for (int j = 0; j < BordersGroups[i].Count; j++)
                {
                    bwriter.Write(BordersGroups[i][j]);
                }
            }
            return true;
        }

        /// <summary>
        /// Fills group i by index while appending, so both lists are expected to start empty.
        /// </summary>
        public bool LoadData(BinaryReader breader)
        {
            int count = breader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                BordersGroupsTypes.Add((PanelFinderBorderType)(breader.ReadInt32()));
                int listSize = breader.ReadInt32();
                BordersGroups.Add(new List<int>());
                for (int j = 0; j < listSize; j++)
                {
                    BordersGroups[i].Add(breader.ReadInt32());
                }
            }
            return true;
        }
    }
}
