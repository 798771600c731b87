using System.Text;

namespace DALTEDOR.Model.FemLoads
{
    /// <summary>
    /// Morison forces for verification
    /// </summary>
    public class MorisonItem
    {
        public double Phase { get; set; }
        /// <summary>
        /// Position in X direction in relation to the crest represented as positive
        /// </summary>
        public double LengthFromCrestX { get; set; }
        public double ElevationZ { get; set; }
        /// <summary>
        /// Horizontal force on the structure from the wave
        /// </summary>
        public double TotalForcePositiveX { get; set; }
        /// <summary>
        /// Overturning moment of the total wave force around the Z axis
        /// </summary>
        public double MomentPositiveX { get; set; }
        /// <summary>
        /// Distance between TotalForce and Moment
        /// </summary>
        public double LeverArmPosiniveX { get; set; }
        public double TotalForceNagativeX { get; set; }
        public double MomentNagativeX { get; set; }
        public double LeverArmNagativeX { get; set; }
        public double TotalDrag { get; set; }
        public double TotalInartia { get; set; }
        
        /// <summary>
        /// Total drag force array for the whole water column from seabed to water surface
        /// </summary>
        public double[] TotalDrags { get; set; }
        public double[] TotalInartias { get; set; }
        /// <summary>
        /// Distance array from still water level to the whole water column
        /// </summary>
        public double[] Zavg { get; set; }
        public double[] Dz { get; set; }
        public double[] Velocity { get; set; }
        public double[] Acceleration { get; set; }
        public double[] TotalForcesPositiveX { get; set; }
        public double[] TotalForcesNagativeX { get; set; }
        /// <summary>
        /// Elevations of the whole water column from seabed to water surface
        /// </summary>
        public double[] Elevations { get; set; }

        /// <summary>
        /// Returns sum of Drag and Inertia forces for particular water height
        /// </summary>
        /// <param name="index">
        /// SeabedIndex for seabed, TotalForces.Length for calm water
        /// </param>
        public double GetTotalForcesPositiveX(int index, double cdeDe = 4.623, double cmeAe = 5.512, StringBuilder log = null, StringBuilder logMorison = null)
        {
            // Only the upper bound is checked, so an index at or past either array length gives 0,
            // while a negative index or a null array throws. Velocity, Dz and Acceleration are
            // read only when log is given and are assumed to be at least as long.
            if (index < TotalDrags.Length && index < TotalInartias.Length)
            {
                log?.AppendLine($"TotalDrags = {TotalDrags[index]};  TotalInertias = {TotalInartias[index]}");
                log?.AppendLine("TotalForce = TotalDrags * Cde*De + TotalInertias * Cme*Ae");
                log?.AppendLine($"u = {Velocity[index]}");
                log?.AppendLine($"dz = {Dz[index]}");
                log?.AppendLine($"du/dt = {Acceleration[index]}");

                // The line labelled Sum logs the same drag minus inertia value that this method
                // returns, so the log matches the return value rather than the label.
                logMorison?.AppendLine($"Drag: {TotalDrags[index] * cdeDe}; Inertia: {TotalInartias[index] * cmeAe}; Sum: {(TotalDrags[index] * cdeDe - TotalInartias[index] * cmeAe)}");

                // Drag is scaled by cdeDe and inertia by cmeAe, then the inertia part is
                // subtracted. With the default coefficients, drag 2 and inertia 1 give 9.246 -
                // 5.512 = 3.734.
                return TotalDrags[index] * cdeDe - TotalInartias[index] * cmeAe;
            }
            else
                return 0;
        }

        /// <summary>
        /// Returns difference of Drag and Inertia forces for particular water height
        /// </summary>
        /// <param name="index">
        /// SeabedIndex for seabed, TotalForces.Length for calm water
        /// </param>
        public double GetTotalForcesNagativeX(int index, double cdeDe = 4.623, double cmeAe = 5.512, StringBuilder log = null, StringBuilder logMorison = null)
        {
            // Same bounds rule as the positive direction: an index at or past either length gives
            // 0, and log needs Velocity, Dz and Acceleration to cover the index.
            if (index < TotalDrags.Length && index < TotalInartias.Length)
            {
                log?.AppendLine($"TotalDrags = {TotalDrags[index]};  TotalInertias = {TotalInartias[index]}");
                log?.AppendLine("TotalForce = TotalDrags * Cde*De - TotalInertias * Cme*Ae");
                log?.AppendLine($"u = {Velocity[index]}");
                log?.AppendLine($"dz = {Dz[index]}");
                log?.AppendLine($"du/dt = {Acceleration[index]}");

                // The line labelled Difference logs drag plus inertia, which is the value this
                // method returns.
                logMorison?.AppendLine($"Drag: {TotalDrags[index] * cdeDe}; Inertia: {TotalInartias[index] * cmeAe}; Difference: {(TotalDrags[index] * cdeDe + TotalInartias[index] * cmeAe)}");

                // Here the inertia part is added. With the default coefficients, drag 2 and
                // inertia 1 give 9.246 + 5.512 = 14.758, so the two directions differ by twice the
                // scaled inertia.
                return TotalDrags[index] * cdeDe + TotalInartias[index] * cmeAe;
            }
            else
                return 0;
        }
    }
}
