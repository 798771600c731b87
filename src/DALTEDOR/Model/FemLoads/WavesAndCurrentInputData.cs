/*
 * Holds the wave, current and discretisation inputs for a wave and current load as a value type.
 * It provides a helper for the vertical step size and a validator that reports the first rule the
 * values break.
 */
using System;

namespace DALTEDOR.Model.FemLoads
{
    public struct WavesAndCurrentInputData
    {
        public double Density { get; set; }
        public double Gravity { get; set; }
        public double WaveHeight { get; set; }
        public double Period { get; set; }
        public double WaterDepth { get; set; }

        public double GetDz()
        {
            // A double divided by the int count, so 30 over 60 divisions gives 0.5. Zero divisions
            // yields infinity or NaN instead of throwing.
            return WaterDepth / NumberOfDivisions;
        }

        public double InterfaceDepth { get; set; }
        public double SurfaceVelocity { get; set; }
        public double InterfaceVelocity { get; set; }
        public double BottomVelocity { get; set; }
        public double LegPenetration { get; set; }
        public int TheoryOrder { get; set; }
        public double Damp { get; set; }
        public int NoOfIterations { get; set; }
        public int NumberOfDivisions { get; set; }

        public bool IsInputCorrect(ref string errMessage)
        {
            // The checks run in this order and stop at the first failure, so only one message
            // comes back. A default-constructed struct fails on Density.
            if (Density <= 0)
            {
                errMessage = "Density must be greater than 0";
                return false;
            }
            if (Gravity <= 0)
            {
                errMessage = "Gravity must be greater than 0";
                return false;
            }
            if (WaveHeight <= 0)
            {
                errMessage = "Wave Height must be greater than 0";
                return false;
            }
            if (Period <= 0)
            {
                errMessage = "Period must be greater than 0";
                return false;
            }
            if (LegPenetration < 0)
            {
                errMessage = "Leg Penetration cannot be less than 0";
                return false;
            }
            if (InterfaceDepth <= 0)
            {
                errMessage = "Interface Depth must be greater than 0";
                return false;
            }
            if (WaterDepth <= 0)
            {
                errMessage = "Water Depth must be greater than 0";
                return false;
            }
            
            // The interface must lie at least half a wave height above the bottom: with depth 30
            // and interface 20, wave heights up to 20 pass.
            if (WaterDepth - InterfaceDepth < WaveHeight / 2)
            {
                errMessage = "Condition is not satisfied: Water Depth - Interface Depth >= WaveHeight / 2";
                return false;
            }
            
            if (SurfaceVelocity.IsZero() && InterfaceVelocity.IsZero() && BottomVelocity.IsZero())
            {
                errMessage = "All velocity values are zero. Set at least one non-zero value";
                return false;
            }
            return true;
        }
    }
}
