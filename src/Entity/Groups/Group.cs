/*
 * Holds a titled group made of five id lists, for nodes, elements, points, curves and surfaces.
 * The constructor and Edit both keep the list references they are given rather than copying them.
 */
using System.Collections.Generic;
using DALTEDOR.Collections.Collections.Entity;

namespace Entity.Groups
{
    public class Group : EntityIdTitle
    {
        public Group(int id, string title, List<int> nodes, List<int> elements, List<int> points, List<int> curves,
            List<int> surfaces)
            :base(id, title, "")
        {
            Nodes = nodes;
            Elements = elements;
            Points = points;
            Curves = curves;
            Surfaces = surfaces;
        }

        public List<int> Nodes { get; private set; }
        public List<int> Elements { get; private set; }
        public List<int> Points { get; private set; }
        public List<int> Curves { get; private set; }
        public List<int> Surfaces { get; private set; }


        /// <summary>
        /// Takes over the other group's list references, so later changes to either group's lists
        /// show in both groups. An argument that is not a Group leaves the lists unchanged.
        /// </summary>
        public override void Edit(IEntityId newEntity)
        {
            base.Edit(newEntity);
            var group = newEntity as Group;
            if (group != null)
            {
                Nodes = group.Nodes;
                Elements = group.Elements;
                Points = group.Points;
                Curves = group.Curves;
                Surfaces = group.Surfaces;
            }
        }

        /// <summary>
        /// Reads the count of every list, so each list must be non-null.
        /// </summary>
        public bool IsEmpty()
        {
            return Nodes.Count == 0
                && Elements.Count == 0
                && Points.Count == 0
                && Curves.Count == 0
                && Surfaces.Count == 0;
        }
    }
}
