/*
 * Models a weld as a chain of ribs, each an array of node ids, with a matching element array per
 * rib and the chain's two end node ids. A weld starts from one rib and grows when CanBeJoin
 * approves another weld and Join absorbs it. GetCenterCoord reads node positions from the model to
 * place the weld. Ribs[i] and Elements[i] stay paired, since both are always appended together.
 */
using System;
using ModelInterface;
using ModelInterface.Node;

namespace DALTEDOR.Model.WeldFinder
{
    public class WeldConstructor
    {
        public int WeldBegin { get; set; }
        public int WeldEnd { get; set; }
        public System.Collections.Generic.List<int[]> _ribs = new System.Collections.Generic.List<int[]>();
        public System.Collections.Generic.List<int[]> Ribs { get => _ribs; set => _ribs = value; }
        public System.Collections.Generic.List<int[]> _elements = new System.Collections.Generic.List<int[]>();
        public System.Collections.Generic.List<int[]> Elements { get => _elements; set => _elements = value; }
        /// <summary>
        /// Throws if rib is empty, because its first and last ids become the weld's ends.
        /// </summary>
        public WeldConstructor(int[] rib, int[] elements)
        { 
            WeldBegin = rib[0];
            Ribs.Add(rib);
            Elements.Add(elements);
            WeldEnd = rib[rib.Length - 1];
        }

        /// <summary>
        /// Получить координаты центра сварного шва
        /// </summary>
        public double[] GetCenterCoord(IModel model)
        {
            var centreCoord = new double[3];
            int quantityOfNodes = 0;
            // A node shared by two ribs is added once per rib, so it weighs more in the mean.
            foreach (int[] rib in _ribs)
            {
                int begin = 0;
                for (int i = begin; i < rib.Length; i++)
                {
                    INode curNode = model.Nodes.GetById(rib[i]);
                    centreCoord[0] += curNode.X;
                    centreCoord[1] += curNode.Y;
                    centreCoord[2] += curNode.Z;
                    quantityOfNodes += 1;
                }
            }
            // With no ribs the count is zero and every coordinate becomes NaN.
            centreCoord[0] /= Convert.ToDouble(quantityOfNodes);
            centreCoord[1] /= Convert.ToDouble(quantityOfNodes);
            centreCoord[2] /= Convert.ToDouble(quantityOfNodes);
            return centreCoord;
        }

        /// <summary>
        /// Проверить сварные швы на схожесть(принадлежат ли одному позвоночному ребру, если так, то обединить)
        /// </summary>
        public bool CanBeJoin(IModel model, WeldConstructor rib2, int angle)
        {
            var angleBetween = 0.0;
            // Joining needs at least one shared end node.
            if (WeldEnd == rib2.WeldEnd | WeldEnd == rib2.WeldBegin | WeldBegin == rib2.WeldEnd | WeldBegin == rib2.WeldBegin)
            {
                INode node1 = model.Nodes.GetById(WeldBegin);
                INode node2 = model.Nodes.GetById(WeldEnd);
                INode node3 = model.Nodes.GetById(rib2.WeldBegin);
                INode node4 = model.Nodes.GetById(rib2.WeldEnd);
                // Each weld's direction is the straight chord from begin to end, not the path
                // along its ribs.
                double[] a = new double[3];
                a[0] = node2.X - node1.X;
                a[1] = node2.Y - node1.Y;
                a[2] = node2.Z - node1.Z;
                double[] b = new double[3];
                b[0] = node4.X - node3.X;
                b[1] = node4.Y - node3.Y;
                b[2] = node4.Z - node3.Z;
                angleBetween = Common.Vector.AngleBetweenVectorsInDegrees(a, b);
                // Accepts nearly parallel or nearly opposite chords, e.g. with angle 10, 5° and
                // 175° pass but 90° fails.
                if (angleBetween < angle | angleBetween > (180 - angle))
                {
                    return true;
                }
                else
                    return false;
            }
            else
                return false;

        }
        /// <summary>
        /// Объединить сварные швы в один
        /// </summary>
        public void Join(WeldConstructor rib2)
        {
            // The shared end is replaced by rib2's far end, e.g. this 1→5 with rib2 5→9 gives
            // WeldEnd 9. With no shared end, both ends stay unchanged.
            if (WeldEnd == rib2.WeldEnd)
            {
                WeldEnd = rib2.WeldBegin;
            }
            else if (WeldEnd == rib2.WeldBegin)
            {
                WeldEnd = rib2.WeldEnd;
            }
            else if (WeldBegin == rib2.WeldEnd)
            {
                WeldBegin = rib2.WeldBegin;
            }
            else if (WeldBegin == rib2.WeldBegin)
            {
                WeldBegin = rib2.WeldEnd;
            }
            AddNewRibsToWeld(rib2);
        }
        public void AddNewRibsToWeld(WeldConstructor rib2)
        {
            // Indexes rib2.Elements by rib position, so it throws if rib2 has fewer element arrays
            // than ribs.
            for (int i = 0; i < rib2.Ribs.Count; i++)
            {
                Ribs.Add(rib2.Ribs[i]);
                Elements.Add(rib2.Elements[i]);
            }
        }
    }
}
