/*
 * Splits the elements of a selection into groups in which each element can be reached from the
 * others through a chain of shared nodes. GetGroups rebuilds the group list on every read by
 * running a breadth-first flood fill. The fill only walks through elements that are in the
 * selection. If anything throws, GetGroups returns an empty list.
 */
using DALTEDOR.Model.Selection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALTEDOR.Model
{
    public class ConnectivityTool
    {
        /// <summary>
        /// Filled from the constructor's clone and queried on every read of GetGroups.
        /// </summary>
        private readonly SelectionRule _selection;
        /// <summary>
        /// The same list instance is cleared and refilled on each read, so a list returned earlier
        /// changes when GetGroups is read again.
        /// </summary>
        private readonly List<List<int>> _groups;
        public List<List<int>> GetGroups
        {
            get
            {
                // An empty selection makes Max throw inside the fill, so the caller gets an empty
                // list instead.
                try
                {
                    // The fill only appends groups, so leftovers from the previous read must go
                    // first.
                    _groups.Clear();
                    DefineLoadFacesWithOneNode(_selection.GetEntitiesIDs(ModelInterface.MeshType.Element).ToList());

                    return _groups;
                }
                catch
                {
                    return new List<List<int>>();
                }
                
            }
        }

        public ConnectivityTool(SelectionRule selection)
        {
            this._selection = selection.Clone();
            _groups = new List<List<int>>();
        }

        private bool DefineLoadFacesWithOneNode(List<int> elementIDs)
        {
            // Counts selected elements reached so far, starting at 1 for the seed; compared with
            // elementIDs.Count to decide whether another seed is needed.
            int n_act_group = 1;
            int group = 0;
            ModelInterface.Elements.IElement current_element = null;
            ModelInterface.Elements.IElement element = null;
            int[] element_ids = null;
            List<int> n_group_by_superelement = new List<int>();
            int n_act_group_superelement = 1;
            int max_element_id = elementIDs.Max();
            // is_id_used2 marks elements already counted, is_id_used_final marks elements already
            // queued or grouped; both are sized by the largest selected id because only selected
            // elements are ever indexed.
            bool[] is_id_used2 = new bool[max_element_id + 1];
            bool[] is_id_used_final = new bool[max_element_id + 1];
            List<int> ids = new List<int>();
            List<int> ids_temp = new List<int>();
            List<int> id_list = new List<int>();
            // The first selected element seeds the first group.
            is_id_used2[elementIDs[0]] = true;
            ids.Add(elementIDs[0]);

            // Membership flags over the whole model's id range, so neighbours found through nodes
            // can be tested against the selection.
            bool[] is_id_load = new bool[_selection.Model.Elements.MaximumId + 1];
            for (int i = 0; i <= elementIDs.Count - 1; i++)
            {
                is_id_load[elementIDs[i]] = true;
            }
            // Each pass expands the current frontier (ids) into the next one (ids_temp) through
            // elements sharing any node.
            do
            {
                for (int i = 0; i <= ids.Count - 1; i++)
                {
                    current_element = _selection.Model.Elements.GetById(ids[i]);

                    is_id_used_final[current_element.Id] = true;
                    if (!id_list.Contains(current_element.Id))
                        id_list.Add(current_element.Id);

                    /*
                    * search for all local node connections to the element
                    */
                    for (int j = 0; j <= current_element.Nodes.Count - 1; j++)
                    {
                        element_ids = _selection.Model.ElementsInNode[current_element.Nodes[j].Id].ToArray();
                        for (int k = 0; k <= element_ids.Count() - 1; k++)
                        {
                            element = _selection.Model.Elements.GetById(element_ids[k]);

                            if (current_element.Id == element.Id)
                                continue;
                            /*
                            * element in the selection list
                            */
                            if (!is_id_load[element.Id])
                                continue;

                            // Only unvisited selected neighbours join the next frontier, so each
                            // element is queued and listed once.
                            if (!is_id_used_final[element.Id])
                            {
                                ids_temp.Add(element.Id);
                                if (!id_list.Contains(element.Id))
                                    id_list.Add(element.Id);
                                is_id_used_final[element.Id] = true;
                            }

                            if (is_id_used2[element.Id])
                                continue;
                            is_id_used2[element.Id] = true;
                            n_act_group++;
                            n_act_group_superelement++;
                        }
                    }
                }

                // The next frontier replaces the current one; an empty result means the current
                // group is complete.
                ids.Clear();
                ids.AddRange(ids_temp);
                ids_temp.Clear();
                // The frontier is exhausted but some selected elements are still unreached, so the
                // first unvisited one seeds a new group.
                if (ids.Count == 0 & n_act_group < elementIDs.Count)
                {
                    for (int i = 0; i <= elementIDs.Count - 1; i++)
                    {
                        if (is_id_used_final[elementIDs[i]])
                            continue;

                        ids.Add(elementIDs[i]);
                        n_group_by_superelement.Add(n_act_group_superelement);
                        if (_groups.Count != group)
                        {
                            if (!id_list.Contains(elementIDs[i]))
                            {
                                id_list.Add(elementIDs[i]);
                                break;
                            }
                        }
                        // Stores the finished group's ids and clears id_list so the new seed
                        // starts a fresh group.
                        _groups.Add(new List<int>());
                        _groups[group].AddRange(id_list);
                        group++;
                        is_id_used2[elementIDs[i]] = true;
                        id_list.Clear();
                        n_act_group++;
                        n_act_group_superelement = 1;
                        break;
                    }
                }
            }
            while (ids.Count > 0);
            // The last group is stored after the loop. For example, with selection {1,2,3}, where
            // 1 and 2 share a node, the result is [[1,2],[3]].
            n_group_by_superelement.Add(n_act_group_superelement);
            _groups.Add(new List<int>());
            _groups[group].AddRange(id_list);
            id_list.Clear();

            return true;
        }


    }
}
