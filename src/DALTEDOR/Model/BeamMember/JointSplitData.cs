using DALTEDOR.Collections.Collections;
using ModelInterface;
using System.Text;

namespace DALTEDOR.Model.BeamMember
{
    public class JointSplitData : IJointSplitData
    {
        private readonly IBeamMember _memberY;
        private readonly IBeamMember _memberZ;
        private readonly IBeamMember _memberTorsion;

        public string Title => GetTitle();
        public int NodeId { get; set; }
        public bool SplitY { get; set; }
        public bool SplitZ { get; set; }
        public bool SplitTorsional { get; set; }

        public JointSplitData(int nodeId, IBeamMember memberY, IBeamMember memberZ, IBeamMember memberTorsion, bool splitY, bool splitZ, bool splitTorsional)
        {
            NodeId = nodeId;
            _memberY = memberY;
            _memberZ = memberZ;
            _memberTorsion = memberTorsion;
            SplitY = splitY;
            SplitZ = splitZ;
            SplitTorsional = splitTorsional;
        }

        // create the title. If the titles of the Y, Z and torsional members are equal, the title of the Y member is used
        private string GetTitle()
        {
            // Uses non-short-circuit & on purpose-free bools; all three members must be present
            // before their titles are compared, otherwise the Id-based title is built.
            if (_memberY != null & _memberZ != null & _memberTorsion != null)
            {
                if (_memberY.Title == _memberZ.Title & _memberZ.Title == _memberTorsion.Title)
                    return _memberY.Title;
            }

            StringBuilder title = new StringBuilder();
            // Absent members are skipped, so with only Z and torsion set the title starts with a
            // leading space; with all three null the title is empty.
            if (_memberY != null) title.Append("Id Y = " + _memberY.Id);
            if (_memberZ != null) title.Append(" Id Z = " + _memberZ.Id);
            if (_memberTorsion != null) title.Append(" Id Torsional = " + _memberTorsion.Id);
            return title.ToString();
        }

        // return the Y member if it isn't null, else the Z member if it isn't null, else the torsional member
        public IBeamMember GetMember()
        {
            // Order of preference is Y, then Z, then torsion; returns null only when all three are
            // null.
            if (_memberY != null) return _memberY;
            else if (_memberZ != null) return _memberZ;
            else return _memberTorsion;
        }

        // join the split directions into one description string
        public string GetDescription()
        {
            // Returns "-" when nothing is split; otherwise the set directions are listed in Y, Z,
            // Tor order, e.g. Y and Tor gives "Y Tor".
            if (!SplitY & !SplitZ & !SplitTorsional) return "-";
            else return (SplitY ? "Y " : "") + (SplitZ ? "Z " : "") + (SplitTorsional ? "Tor" : "");
        }

        // update the break point of each member at the joint node with the chosen split for its plane
        public void Update(int jointNodeId, bool splitY, bool splitZ, bool splitTorsional)
        {
            // Each member gets only the flag for its own plane; a null member is skipped, and the
            // stored Split flags are not changed here.
            _memberY?.UpdateBreakPoint(jointNodeId, splitY);
            _memberZ?.UpdateBreakPoint(jointNodeId, splitZ);
            _memberTorsion?.UpdateBreakPoint(jointNodeId, splitTorsional);
        }
    }
}
