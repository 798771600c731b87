/*
 * Joint record for one element Id: its ElementJointType and a Modified flag, with a short display
 * label, a value copy and field-by-field comparison.
 */
using ModelInterface;

namespace DALTEDOR.Model.Joints
{
    public class JointData : IJointData
    {
        public int Id { get; set; }
        public ElementJointType Type { get; set; }
        public bool Modified { get; set; }

        public JointData( int id, ElementJointType type, bool modified )
        {
            Id = id;
            Type = type;
            Modified = modified;
        }

        /// <summary>
        /// Builds a short label and appends "*" when Modified; for example, Plate2Dy with Modified
        /// true gives "P2Dy*". None always gives "None" without the star, and any type not listed
        /// falls through to an empty string.
        /// </summary>
        public string GetTypeDescription()
        {
            string mod = Modified ? "*" : "";
            switch ( Type ) {
                case ElementJointType.None:
                    return "None";
                case ElementJointType.Joint1D:
                    return $"1D{mod}";
                case ElementJointType.Joint3D:
                    return $"3D{mod}";
                case ElementJointType.BeamPlate:
                    return $"Beam-Plate{mod}";
                case ElementJointType.UserDefined:
                    return $"User{mod}";
                case ElementJointType.Free:
                    return $"F{mod}";
                case ElementJointType.Joint2Dy:
                    return $"2Dy{mod}";
                case ElementJointType.Joint2Dz:
                    return $"2Dz{mod}";
                case ElementJointType.Joint2Du:
                    return $"2Du{mod}";
                case ElementJointType.Plate2Du:
                    return $"P2Du{mod}";
                case ElementJointType.Plate2Dy:
                    return $"P2Dy{mod}";
                case ElementJointType.Plate2Dz:
                    return $"P2Dz{mod}";
                case ElementJointType.Plate3D:
                    return $"P3D{mod}";
            }
            return "";
        }

        /// <summary>
        /// Copies all three values into a new instance, so changes to the copy leave this one
        /// unchanged.
        /// </summary>
        public IJointData Clone()
        {
            return new JointData( Id, Type, Modified );
        }

        /// <summary>
        /// Compares Id, Modified and Type only. inputData is dereferenced directly, so a null
        /// argument throws NullReferenceException.
        /// </summary>
        public bool IsEqual( IJointData inputData )
        {
            if ( Id != inputData.Id ) return false;
            if ( Modified != inputData.Modified ) return false;
            if ( Type != inputData.Type ) return false;
            return true;
        }
    }
}
