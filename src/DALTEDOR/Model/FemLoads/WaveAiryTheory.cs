/*
 * Evaluates linear (Airy) wave kinematics for a wave of given amplitude, period and water depth,
 * travelling at an angle in the x–y plane. The constructor solves the dispersion relation for the
 * wavelength with Newton's method, then derives the wave number, which every phase calculation
 * needs. Each public quantity (potential, velocities, accelerations, pressure) picks a deep,
 * finite-depth or shallow formula from the depth-to-wavelength ratio and evaluates it at a point
 * and time.
 */
using System;

namespace DALTEDOR.Model.FemLoads
{
    public class WaveAiryTheory : IWaveTheory
    {
        /// <summary>
        /// _h holds the wave amplitude, _d the water depth, _omega the angular frequency 2π/T, and
        /// _angle the travel direction in radians, as it is passed to Math.Cos and Math.Sin.
        /// </summary>
        private double _g;
        private double _h;
        private double _d;
        private double _omega;
        private double _angle;

        private double _lambda;
        private double _t;
        public double WaveLength => _lambda;
        public double WaveNumber => _k;

        /// <summary>
        /// −1 marks the wave number as not yet computed; WavePhase throws while it is negative, so
        /// _k must be set before any phase is evaluated.
        /// </summary>
        private double _k = -1;

        public WaveAiryTheory(double waveAmplitude, double waterDepth, 
            double wavePeriod, double accelerationOfGravity = 9.81, double angle = 0)
        {
            _g = accelerationOfGravity;
            _h = waveAmplitude;
            _t = wavePeriod;
            _omega = 2 * Math.PI / _t;
            _d = waterDepth;
            _angle = angle;

            // The wavelength must be solved before _k, because GetWaveNumber divides 2π by
            // _lambda.
            _lambda = GetWaveLenght();
            _k = GetWaveNumber();
        }

        public double WavePotential(double x, double y, double z, double time = 0)
        {
            // Regime choice shared by all public evaluators: d/λ above 0.5 uses deep-water
            // formulas, above 0.05 finite depth, otherwise shallow; with λ = 100 m, d = 60 is
            // deep, d = 20 finite and d = 4 shallow.
            if (_d / _lambda > 0.5)
            {
                return DeepWaterWaves(x, y, z, time);
            }

            if (_d / _lambda > 0.05)
            {
                return FiniteWaterDepth(x, y, z, time);
            }

            return ShallowWaterDepth(x, y, z, time);
        }

        public double WaveVelosityU(double x, double y, double z, double time = 0)
        {
            if (_d / _lambda > 0.5)
            {
                return DeepWaterWavesVelosityU(x, y, z, time);
            }

            if (_d / _lambda > 0.05)
            {
                return FiniteWaterDepthVelosityU(x, y, z, time);
            }

            return ShallowWaterDepthVelosityU(x, y, z, time);
        }

        public double WaveVelosityW(double x, double y, double z, double time = 0)
        {
            if (_d / _lambda > 0.5)
            {
                return DeepWaterWavesVelosityW(x, y, z, time);
            }

            if (_d / _lambda > 0.05)
            {
                return FiniteWaterDepthVelosityW(x, y, z, time);
            }

            return ShallowWaterDepthVelosityW(x, y, z, time);
        }

        public double WaveAccelerationU(double x, double y, double z, double time = 0)
        {
            if (_d / _lambda > 0.5)
            {
                return DeepWaterWavesAccelerationU(x, y, z, time);
            }

            if (_d / _lambda > 0.05)
            {
                return FiniteWaterDepthAccelerationU(x, y, z, time);
            }

            return ShallowWaterDepthAccelerationU(x, y, z, time);
        }

        public double WaveAccelerationW(double x, double y, double z, double time = 0)
        {
            if (_d / _lambda > 0.5)
            {
                return DeepWaterWavesAccelerationW(x, y, z, time);
            }

            if (_d / _lambda > 0.05)
            {
                return FiniteWaterDepthAccelerationW(x, y, z, time);
            }

            return ShallowWaterDepthAccelerationW(x, y, z, time);
        }

        /// <summary>
        /// ro is water density, defaulting to 1025 kg/m³; it scales both the hydrostatic and the
        /// dynamic part of the pressure.
        /// </summary>
        public double WaveHydrodynamicPressure(double x, double y, double z, double time = 0, double ro = 1025)
        {
            if (_d / _lambda > 0.5)
            {
                return DeepWaterWavesHydrodynamicPressure(x, y, z, time, ro);
            }

            if (_d / _lambda > 0.05)
            {
                return FiniteWaterDepthHydrodynamicPressure(x, y, z, time, ro);
            }

            return ShallowWaterDepthHydrodynamicPressure(x, y, z, time, ro);
        }

        private double ShallowWaterDepth(double x, double y, double z, double time)
        {
            return _g * _h / _omega * Math.Cos(WavePhase(x, y, time));
        }

        private double ShallowWaterDepthVelosityU(double x, double y, double z, double time)
        {
            // No z term appears here, so in the shallow case horizontal velocity is uniform over
            // the depth.
            return _omega * _h / (_k * _d) * Math.Sin(WavePhase(x, y, time));
        }

        private double ShallowWaterDepthVelosityW(double x, double y, double z, double time)
        {
            // Vertical velocity grows linearly from 0 at the seabed (z = −d) to ωh at the still
            // surface (z = 0).
            return _omega * _h * (1 + z / _d) * Math.Cos(WavePhase(x, y, time));
        }

        private double ShallowWaterDepthAccelerationU(double x, double y, double z, double time)
        {
            return _omega * _omega * _h / (_k * _d) * Math.Cos(-WavePhase(x, y, time));
        }

        private double ShallowWaterDepthAccelerationW(double x, double y, double z, double time)
        {
            // The leading minus comes from differentiating the cosine of the vertical velocity in
            // time.
            return -_omega * _omega * _h * (1 + z / _d) * Math.Sin(WavePhase(x, y, time));
        }

        private double ShallowWaterDepthHydrodynamicPressure(double x, double y, double z, double time, double ro)
        {
            // The hydrostatic part −ρgz is positive below the surface (z < 0); the dynamic part
            // ρgh·sin(phase) does not decay with depth in this case.
            return -_g * z * ro + ro * _g * _h * Math.Sin(WavePhase(x, y, time));
        }

        private double FiniteWaterDepth(double x, double y, double z, double time)
        {
            double phi1 = _g * _h / _omega * Math.Cos(WavePhase(x, y, time));
            // z is measured up from the still surface: the ratio is 1 at z = 0 and 1/cosh(kd) at z
            // = −d, so the potential weakens toward the seabed.
            double phi2 = Math.Cosh(_k * (z + _d)) / Math.Cosh(_k * _d);

            return phi1 * phi2;
        }

        private double FiniteWaterDepthVelosityU(double x, double y, double z, double time)
        {
            double u1 = _h * _omega * Math.Sin(WavePhase(x, y, time));
            // At z = 0 this ratio is coth(kd), which exceeds 1 and grows as kd falls, so shallower
            // finite depths give larger surface velocities for the same amplitude.
            double u2 = Math.Cosh(_k * (z + _d)) / Math.Sinh(_k * _d);

            return u1 * u2;
        }

        private double FiniteWaterDepthVelosityW(double x, double y, double z, double time)
        {
            double w1 = _h * _omega * Math.Cos(WavePhase(x, y, time));
            // The sinh ratio runs from 0 at the seabed to 1 at the surface, so vertical velocity
            // vanishes at z = −d.
            double w2 = Math.Sinh(_k * (z + _d)) / Math.Sinh(_k * _d);

            return w1 * w2;
        }

        private double FiniteWaterDepthAccelerationU(double x, double y, double z, double time)
        {
            // Math.Cos(−phase) equals Math.Cos(phase) because cosine is even, so the sign inside
            // does not change the result.
            double u1 = _h * _omega * _omega * Math.Cos(-WavePhase(x, y, time));
            double u2 = Math.Cosh(_k * (z + _d)) / Math.Sinh(_k * _d);

            return u1 * u2;
        }

        private double FiniteWaterDepthAccelerationW(double x, double y, double z, double time)
        {
            double w1 = -_h * _omega * _omega * Math.Sin(WavePhase(x, y, time));
            double w2 = Math.Sinh(_k * (z + _d)) / Math.Sinh(_k * _d);

            return w1 * w2;
        }

        private double FiniteWaterDepthHydrodynamicPressure(double x, double y, double z, double time, double ro)
        {
            double p1 = -ro * _g * z;
            double p2 = ro * _h * _g * Math.Sin(WavePhase(x, y, time));
            double p3 = Math.Cosh(_k * (z + _d)) / Math.Cosh(_k * _d);

            // Only the dynamic part is scaled by depth attenuation; the hydrostatic part is added
            // unscaled.
            return p1 + p2 * p3;
        }

        private double DeepWaterWaves(double x, double y, double z, double time)
        {
            // The exponent here is +k·z, as in the velocity and acceleration methods.
            return _g * _h / _omega * Math.Exp(_k * z) * Math.Cos(WavePhase(x, y, time));
        }

        private double DeepWaterWavesVelosityU(double x, double y, double z, double time)
        {
            // e^(kz) decays downward: with k ≈ 0.04 per metre, at z = −50 the factor is e^(−2) ≈
            // 0.135.
            return _h * _omega * Math.Exp(_k * z) * Math.Sin(WavePhase(x, y, time));
        }

        private double DeepWaterWavesVelosityW(double x, double y, double z, double time)
        {
            return _h * _omega * Math.Exp(_k * z) * Math.Cos(WavePhase(x, y, time));
        }

        private double DeepWaterWavesAccelerationU(double x, double y, double z, double time)
        {
            return _h * _omega * _omega * Math.Exp(_k * z) * Math.Cos(-WavePhase(x, y, time));
        }

        private double DeepWaterWavesAccelerationW(double x, double y, double z, double time)
        {
            return -_h * _omega * _omega * Math.Exp(_k * z) * Math.Sin(WavePhase(x, y, time));
        }

        private double DeepWaterWavesHydrodynamicPressure(double x, double y, double z, double time, double ro)
        {
            double p1 = -ro * _g * z;
            double p2 = _h * _g * ro * Math.Exp(_k * z) * Math.Sin(WavePhase(x, y, time));

            return p1 + p2;
        }

        private double GetWaveLenght()
        {
            var waveLenghtFunction = new WaveLenghtFunction(_d, _t, _g);

            // The start point is the deep-water wavelength gT²/(2π): with T = 10 s and g = 9.81 it
            // is about 156.1 m, and the finite-depth root lies below it because tanh is under 1.
            return EqationMethodNewton.Solve(waveLenghtFunction, _g * _t * _t / (2 * Math.PI));
        }

        private double GetWaveNumber()
        {
            // Zero is rejected as well as negative lengths, since 2π/λ would then be infinite or
            // negative.
            if (_lambda <= 0)
                throw new Exception("Wave Lenght can't be negative");

            // For example, λ = 156.1 m gives k ≈ 0.0402 per metre.
            return 2 * Math.PI / _lambda;
        }

        public double FreeSurfaceLevel(double x, double y = 0, double time = 0)
        {
            // Surface elevation is the amplitude times the cosine of the phase, so it ranges over
            // ±_h.
            return _h * Math.Cos(WavePhase(x, y, time));
        }

        private double WavePhase(double x, double y, double time)
        {
            if (_k < 0)
                throw new IndexOutOfRangeException("Wave number (_k) isn't calculated");

            // The phase is ωt − k(x·cosθ + y·sinθ); with angle 0 it reduces to ωt − kx, a wave
            // moving in +x.
            return time * _omega - _k * x * Math.Cos(_angle) - _k * y * Math.Sin(_angle);
        }

        private class WaveLenghtFunction : IValue
        {
            private readonly double _d;
            private readonly double _g;
            private readonly double _t;

            public WaveLenghtFunction(double waterDepth, double wavePeriod, double accelerationOfGravity)
            {
                _t = wavePeriod;
                _g = accelerationOfGravity;
                _d = waterDepth;
            }

            public double Value(double lambda)
            {
                // The value is zero when λ = gT²/(2π)·tanh(2πd/λ), the dispersion relation written
                // for wavelength, which is the root Newton's method looks for.
                return _g * _t * _t * Math.Tanh(2 * Math.PI * _d / lambda) / (2 * Math.PI) - lambda;
            }
        }

        private class WaveNumberFunction : IValue
        {
            private readonly double _d;
            private readonly double _g;
            private readonly double _omega;

            public WaveNumberFunction(double waterDepth, double circularWaveFrequency, double accelerationOfGravity)
            {
                _omega = circularWaveFrequency;
                _g = accelerationOfGravity;
                _d = waterDepth;
            }

            public double Value(double k)
            {
                // The value is zero when ω² = g·k·tanh(kd), the same dispersion relation written
                // for the wave number instead of the wavelength.
                return _g * k * Math.Tanh(k * _d) - _omega * _omega;
            }
        }
    }
}
