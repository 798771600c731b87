using System;
using Common.Tranformation;

namespace Entity.Shapes
{
    /// <summary>
    /// Principal axes of a section from its second moments of area (Iyy, Izz) and product of
    /// inertia (Izy).
    /// </summary>
    public static class PrincipleMomentCalculator
    {
        /// <summary>
        /// Angle from the Y axis to the principal axis, from tan(2a) = -2 Izy / (Iyy - Izz).
        /// </summary>
        public static double CalculatePrincipleAngleInDegrees(double iyy, double izz, double izy)
        {
            return 0.5 * Math.Atan2(-2 * izy, iyy - izz) * 180 / Math.PI;
        }

        /// <summary>
        /// I max/min = (Iyy + Izz) / 2 +/- sqrt(((Iyy - Izz) / 2)^2 + Izy^2).
        /// </summary>
        public static PrincipalMoments CalculatePrincipleMomentsOfIntertia(double iyy, double izz, double izy)
        {
            var average = (iyy + izz) / 2;
            var radius = Math.Sqrt(Math.Pow((iyy - izz) / 2, 2) + izy * izy);
            return new PrincipalMoments(average + radius, average - radius);
        }
    }
}
