/*
 * Describes a wave theory that gives its wave length and wave number. It also gives the free
 * surface level, plus U and W velocity and acceleration, potential and hydrodynamic pressure at a
 * point and time.
 */
namespace DALTEDOR.Model.FemLoads
{
    public interface IWaveTheory
    {
        double WaveLength { get; }
        double WaveNumber { get; }

        /// <summary>
        /// y and time default to 0, so callers may pass x alone.
        /// </summary>
        double FreeSurfaceLevel(double x, double y = 0, double time = 0);

        double WaveAccelerationU(double x, double y, double z, double time = 0);

        double WaveAccelerationW(double x, double y, double z, double time = 0);

        double WaveHydrodynamicPressure(double x, double y, double z, double time = 0, double ro = 1025);

        double WavePotential(double x, double y, double z, double time = 0);

        double WaveVelosityU(double x, double y, double z, double time = 0);

        double WaveVelosityW(double x, double y, double z, double time = 0);
    }
}
