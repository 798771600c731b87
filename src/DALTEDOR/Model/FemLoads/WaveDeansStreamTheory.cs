/*
 * Implements the wave-theory interface as a placeholder in which every evaluation method throws
 * NotSupportedException, so it can be selected but cannot compute kinematics, pressure or surface
 * level.
 */
using System;

namespace DALTEDOR.Model.FemLoads
{
    public class WaveDeansStreamTheory : IWaveTheory
    {
        /// <summary>
        /// Both properties have no setter or initializer, so they always read 0.
        /// </summary>
        public double WaveLength { get; }
        public double WaveNumber { get; }

        /// <summary>
        /// Callers evaluating loads with this theory must handle NotSupportedException or use
        /// another theory, such as WaveAiryTheory.
        /// </summary>
        public double FreeSurfaceLevel(double x, double y = 0, double time = 0)
        {
            throw new NotSupportedException("Stream function wave theory is not supported.");
        }

        public double WaveAccelerationU(double x, double y, double z, double time = 0)
        {
            throw new NotSupportedException("Stream function wave theory is not supported.");
        }

        public double WaveAccelerationW(double x, double y, double z, double time = 0)
        {
            throw new NotSupportedException("Stream function wave theory is not supported.");
        }

        public double WaveHydrodynamicPressure(double x, double y, double z, double time = 0, double ro = 1025)
        {
            throw new NotSupportedException("Stream function wave theory is not supported.");
        }

        public double WavePotential(double x, double y, double z, double time = 0)
        {
            throw new NotSupportedException("Stream function wave theory is not supported.");
        }

        public double WaveVelosityU(double x, double y, double z, double time = 0)
        {
            throw new NotSupportedException("Stream function wave theory is not supported.");
        }

        public double WaveVelosityW(double x, double y, double z, double time = 0)
        {
            throw new NotSupportedException("Stream function wave theory is not supported.");
        }
    }
}
