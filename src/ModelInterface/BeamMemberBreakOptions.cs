/*
 * Holds a titled set of flags saying at which kinds of joints and plate connections a beam member
 * is broken, and turns them into display text. SetOptions copies all eleven flags from another
 * instance but keeps this instance's Title, so a titled object can take flags chosen elsewhere.
 */
using SharedResources.Properties;

namespace ModelInterface
{
    public class BeamMemberBreakOptions
    {
        public string Title { get; set; }
        public bool BreakJoint1D { get; set; }
        public bool BreakUserJoints { get; set; }
        public bool BreakJoint2Dz { get; set; }
        public bool BreakJoint2Dy { get; set; }
        public bool BreakJoint3D { get; set; }
        public bool Break2Du { get; set; }
        public bool BreakPlate2Dz { get; set; }
        public bool BreakPlate2Dy { get; set; }
        public bool BreakPlate2Du { get; set; }
        public bool BreakPlate3D { get; set; }
        public bool BreakBeamPlate { get; set; }
        public BeamMemberBreakOptions(string title)
        {
            Title = title;
        }
        /// <summary>
        /// options must not be null. Title is left unchanged.
        /// </summary>
        public void SetOptions(BeamMemberBreakOptions options)
        {
            BreakJoint1D = options.BreakJoint1D;
            BreakJoint2Dy = options.BreakJoint2Dy;
            BreakJoint2Dz = options.BreakJoint2Dz;
            Break2Du = options.Break2Du;
            BreakJoint3D = options.BreakJoint3D;
            BreakBeamPlate = options.BreakBeamPlate;
            BreakUserJoints = options.BreakUserJoints;
            BreakPlate2Dy = options.BreakPlate2Dy;
            BreakPlate2Dz = options.BreakPlate2Dz;
            BreakPlate2Du = options.BreakPlate2Du;
            BreakPlate3D = options.BreakPlate3D;
        }

        /// <summary>
        /// Each set flag appends a space, a short code and a comma, in a fixed order that differs
        /// from the declaration order. Example: with BreakJoint1D and BreakUserJoints set, the list
        /// becomes " 1D, User," and then " 1D, User", giving "Title (&lt;BreakOnJoints text&gt; 1D,
        /// User)". With no flag set, nothing follows the resource text.
        /// </summary>
        public override string ToString()
        {
            string breakOptions = "";
            if (BreakJoint1D) breakOptions += " 1D,";
            if (BreakJoint2Dy) breakOptions += " 2DY,";
            if (BreakJoint2Dz) breakOptions += " 2DZ,";
            if (Break2Du) breakOptions += " 2DU,";
            if (BreakJoint3D) breakOptions += " 3D,";
            if (BreakPlate2Dy) breakOptions += " P2DY,";
            if (BreakPlate2Dz) breakOptions += " P2DZ,";
            if (BreakPlate2Du) breakOptions += " P2DU,";
            if (BreakPlate3D) breakOptions += " P3D,";
            if (BreakBeamPlate) breakOptions += " B-P,";
            if (BreakUserJoints) breakOptions += " User,";
            // Cuts only the last character, which is the trailing comma whenever any code was
            // appended.
            if (breakOptions.Length > 0) breakOptions = breakOptions.Remove(breakOptions.Length - 1, 1);
            return $"{Title} ({Resources.BreakOnJoints}{breakOptions})";
        }
    }
}
