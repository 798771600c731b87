/*
 * Evaluates a fifth-order Stokes wave. The constructor turns the period into an angular frequency,
 * solves for the wave length with Newton's method and derives the wave number from it; every
 * public method then sums five harmonics. The A-coefficient functions feed Phi, the potential
 * amplitudes, and the B functions feed Etha, the surface amplitudes; each is a polynomial in the
 * stored _lambda whose coefficients depend on kd. Potential, velocity, acceleration and pressure
 * share a depth factor of cosh or sinh of i k (z + d) and the phase from WavePhase, which refuses
 * to run until _k is set.
 */
using System;

namespace DALTEDOR.Model.FemLoads
{
    public class WaveStokes5ThTheory : IWaveTheory
    {
        #region Private fields

        private readonly double _g;
        /// <summary>
        /// The depth factors use z + _d, so z = -_d is the bottom, where cosh is 1 and sinh is 0.
        /// </summary>
        private readonly double _h;
        private readonly double _d;
        /// <summary>
        /// The value -1 marks the wave number as not yet computed, and WavePhase throws while it
        /// stays negative.
        /// </summary>
        private double _k = -1;
        private readonly double _omega;
        private readonly double _angle;
        private readonly double _lambda;

        #endregion

        #region Public fields

        public double WaveLength
        {
            get { return _lambda; }
        }

        public double WaveNumber
        {
            get { return _k; }
        }

        #endregion

        #region Constructor

        public WaveStokes5ThTheory(double waveAmplitude, double waterDepth, double wavePeriod, double accelerationOfGravity = 9.81, double angle = 0)
        {
            _g = accelerationOfGravity;
            _h = waveAmplitude;
            _omega = 2 * Math.PI / wavePeriod;
            _d = waterDepth;
            _angle = angle;
            // Order matters here: GetWaveNumber divides by _lambda, so the wave length has to be
            // set first.
            _lambda = GetWaveLenght();
            _k = GetWaveNumber();
        }

        #endregion

        #region Private methods

        private double GetWaveNumber()
        {
            return 2 * Math.PI / _lambda;
        }

        private double GetWaveLenght()
        {
            // At this point _lambda is still 0, because it is assigned only after this method
            // returns. The C1 and C2 terms in the residual therefore vanish, leaving g k tanh(kd)
            // - omega^2.
            var func = new WaveNumberFunction(_lambda, _d, _omega, _g);
            // Deep-water linear wave number, omega^2/g. Example: period 10 s with g 9.81
            // gives about 0.040.
            var initialGuess = _omega * _omega / _g;
            
            // Newton iteration with a tolerance of 1e-6; the root is a wave number.
            return 2 * Math.PI / EqationMethodNewton.Solve(func, initialGuess, 1e-06);
        }

        /// <summary>
        /// B22 to B55 give the surface-elevation coefficients as functions of kd. Each divides by a
        /// power of sinh(kd), so kd = 0 yields infinite or NaN values rather than an exception.
        /// </summary>
        private double B22(double kd)
        {
            var cosh = Math.Cosh(kd);
            var sinh = Math.Sinh(kd);

            var numerator = (2 * cosh * cosh + 1) * cosh;
            var denominator = 4 * sinh*sinh*sinh;

            return numerator / denominator;
        }

        private double B24(double kd)
        {
            var cosh = Math.Cosh(kd);
            var sinh = Math.Sinh(kd);

            var numerator = (272 * Math.Pow(cosh, 8) - 504*Math.Pow(cosh, 6) - 192*Math.Pow(cosh, 4) + 322*cosh*cosh + 21);
            var denominator = 384 * Math.Pow(sinh, 9);

            return cosh*numerator / denominator;
        }

        private double B33(double kd)
        {
            var cosh = Math.Cosh(kd);
            var sinh = Math.Sinh(kd);

            var numerator = 3 * (8 * Math.Pow(cosh, 6) + 1) ;
            var denominator = 64 * Math.Pow(sinh, 6);

            return numerator / denominator;
        }

        private double B35(double kd)
        {
            var cosh = Math.Cosh(kd);
            var sinh = Math.Sinh(kd);

            var numerator = 88128 * Math.Pow(cosh, 14) - 228224 * Math.Pow(cosh, 12) + 70848 * Math.Pow(cosh, 10) +
                            54000 * Math.Pow(cosh, 8) - 21816 * Math.Pow(cosh, 6) + 6264 * Math.Pow(cosh, 4) -
                            54 * cosh * cosh - 81;

            // Since cosh is at least 1, the factor 6 cosh^2 - 1 is at least 5 and never vanishes.
            var denominator = 12288 * Math.Pow(sinh, 12) * (6*cosh*cosh-1);

            return  numerator / denominator;
        }

        private double B44(double kd)
        {
            var cosh = Math.Cosh(kd);
            var sinh = Math.Sinh(kd);

            var numerator = 768 * Math.Pow(cosh, 10) - 448 * Math.Pow(cosh, 8) - 48 * Math.Pow(cosh, 6) +
                            48 * Math.Pow(cosh, 4) + 106 * cosh * cosh - 21;
            var denominator = 384 * Math.Pow(sinh, 9) * (6*cosh*cosh-1);

            return cosh * numerator / denominator;
        }

        private double B55(double kd)
        {
            var cosh = Math.Cosh(kd);
            var sinh = Math.Sinh(kd);

            var numerator = 192000 * Math.Pow(cosh, 16) - 262720 * Math.Pow(cosh, 14) + 83680 * Math.Pow(cosh, 12) +
                            20160 * Math.Pow(cosh, 10) - 7280 * Math.Pow(cosh, 8) + 7160 * Math.Pow(cosh, 6) -
                            1800 * Math.Pow(cosh, 4) - 1050 * cosh * cosh + 255;
            // The last factor equals (8 cosh^2 - 3)(cosh^2 - 1), which is zero only at kd = 0 and
            // positive for any other kd.
            var denominator = 12288 * Math.Pow(sinh, 10) * (6 * cosh * cosh-1) * (8 * Math.Pow(cosh,4) - 11 * cosh*cosh + 3);

            return numerator / denominator;
        }
        
        /// <summary>
        /// C1 and C2 are static so that the nested residual classes can call them; they are the
        /// corrections multiplying lambda^2 and lambda^4 in the dispersion relation.
        /// </summary>
        private static double C1(double kd)
        {
            var cosh = Math.Cosh(kd);
            var sinh = Math.Sinh(kd);

            var dnmrt = 8 * Math.Pow(cosh, 4) - 8 * cosh * cosh + 9;
            var dnmtr = 8 * Math.Pow(sinh, 4);
            return dnmrt / dnmtr;
        }

        private static double C2(double kd)
        {
            var cosh = Math.Cosh(kd);
            var sinh = Math.Sinh(kd);

            var dnmrt = 3840 * Math.Pow(cosh, 12) - 4096 * Math.Pow(cosh, 10) - 2592 * Math.Pow(cosh, 8) -
                        1008 * Math.Pow(cosh, 6) + 5944 * Math.Pow(cosh, 4) - 1830 * cosh * cosh + 147;
            var dnmtr = 512 * Math.Pow(sinh, 10) * (6 * cosh * cosh - 1);
            return dnmrt / dnmtr;
        }

        /// <summary>
        /// A11 to A55 are the potential coefficients used by Phi. Like the B functions, they grow
        /// without bound as kd approaches 0.
        /// </summary>
        private double A11(double kd)
        {
            var sinh = Math.Sinh(kd);
            return 1 / sinh;
        }

        private double A13(double kd)
        {
            var cosh = Math.Cosh(kd);
            var sinh = Math.Sinh(kd);

            var numerator = -cosh * cosh * (5 * cosh * cosh + 1);
            var denominator = 8 * Math.Pow(sinh, 5);

            return numerator / denominator;
        }

        private double A15(double kd)
        {
            var cosh = Math.Cosh(kd);
            var sinh = Math.Sinh(kd);

            var numerator = -1184 * Math.Pow(cosh, 10) + 1440 * Math.Pow(cosh, 8) + 1992 * Math.Pow(cosh, 6) -
                            2641 * Math.Pow(cosh, 4) + 249 * cosh * cosh - 18;
            var denominator = 1536 * Math.Pow(sinh, 11);

            return numerator / denominator;
        }

        private double A22(double kd)
        {
            var sinh = Math.Sinh(kd);

            var numerator = 3;
            var denominator = 8 * Math.Pow(sinh, 4);

            return numerator / denominator;
        }

        private double A24(double kd)
        {
            var cosh = Math.Cosh(kd);
            var sinh = Math.Sinh(kd);

            var numerator = 192 * Math.Pow(cosh, 8) - 424 * Math.Pow(cosh, 6) - 312 * Math.Pow(cosh, 4) +
                480 * cosh * cosh - 17;
            var denominator = 768 * Math.Pow(sinh, 10);

            return numerator / denominator;
        }

        private double A33(double kd)
        {
            var cosh = Math.Cosh(kd);
            var sinh = Math.Sinh(kd);

            var numerator = 13 - 4 * cosh * cosh;
            var denominator = 64 * Math.Pow(sinh, 7);

            return numerator / denominator;
        }

        private double A35(double kd)
        {
            var cosh = Math.Cosh(kd);
            var sinh = Math.Sinh(kd);

            var numerator = 512 * Math.Pow(cosh, 12) + 4224 * Math.Pow(cosh, 10) - 6800 * Math.Pow(cosh, 8) -
                            12808 * Math.Pow(cosh, 6) + 16704 * Math.Pow(cosh, 4) - 3154 * cosh * cosh + 107;
            var denominator = 4096 * Math.Pow(sinh, 13) * (6 * cosh * cosh - 1);

            return numerator / denominator;
        }

        private double A44(double kd)
        {
            var cosh = Math.Cosh(kd);
            var sinh = Math.Sinh(kd);

            var numerator = 80 * Math.Pow(cosh, 6) - 816 * Math.Pow(cosh, 4) + 1338 * cosh * cosh - 197;
            var denominator = 1536 * Math.Pow(sinh, 10) * (6 * cosh * cosh - 1);

            return numerator / denominator;
        }

        private double A55(double kd)
        {
            var cosh = Math.Cosh(kd);
            var sinh = Math.Sinh(kd);

            var numerator = -2880 * Math.Pow(cosh, 10) + 72480 * Math.Pow(cosh, 8) - 324000 * Math.Pow(cosh, 6) +
                            432000 * Math.Pow(cosh, 4) - 163470 * cosh * cosh + 16245;
            var denominator = 61440 * Math.Pow(sinh, 11) * (6 * cosh * cosh - 1) *
                              (8 * Math.Pow(cosh, 4) - 11 * cosh * cosh + 3);

            return numerator / denominator;
        }

        /// <summary>
        /// Harmonic i collects every power of _lambda that contributes to it. The first harmonic
        /// takes the 1st, 3rd and 5th powers and the second takes the 2nd and 4th, so lower
        /// harmonics pick up higher-order corrections.
        /// </summary>
        private double Phi(int i, double lambd, double kd)
        {
            switch (i)
            {
                case 1:
                    {
                        return lambd * A11(kd) + Math.Pow(lambd, 3) * A13(kd) + Math.Pow(lambd, 5) * A15(kd);
                    }
                case 2:
                    {
                        return lambd * lambd * A22(kd) + Math.Pow(lambd, 4) * A24(kd);
                    }
                case 3:
                    {
                        return Math.Pow(lambd, 3) * A33(kd) + Math.Pow(lambd, 5) * A35(kd);
                    }
                case 4:
                    {
                        return Math.Pow(lambd, 4) * A44(kd);
                    }
                case 5:
                    {
                        return Math.Pow(lambd, 5) * A55(kd);
                    }
                // Only harmonics 1 to 5 exist, and any other index throws.
                default:
                    throw new IndexOutOfRangeException("i must be in renge from 1 to 5");
            }
        }

        /// <summary>
        /// Same structure as Phi but for the surface elevation, except that the first-harmonic
        /// amplitude is _lambda itself.
        /// </summary>
        private double Etha(int i, double lambda, double kd)
        {
            switch (i)
            {
                case 1:
                    {
                        return lambda;
                    }
                case 2:
                    {
                        return lambda * lambda * B22(kd) + Math.Pow(lambda, 4) * B24(kd);
                    }
                case 3:
                    {
                        return Math.Pow(lambda, 3) * B33(kd) + Math.Pow(lambda, 5) * B35(kd);
                    }
                case 4:
                    {
                        return Math.Pow(lambda, 4) * B44(kd);
                    }
                case 5:
                    {
                        return Math.Pow(lambda, 5) * B55(kd);
                    }
                default:
                    throw new IndexOutOfRangeException("i must be in renge from 1 to 5");
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The wave potential.
        /// </summary>
        public double WavePotential(double x, double y, double z, double time = 0)
        {
            var value = 0.0;
            // Harmonic i uses i times the wave number in the depth factor and i times the phase.
            for (var i = 1; i <= 5; i++)
            {
                value += Phi(i, _lambda, _k * _d) * Math.Cosh(i * _k * (z + _d)) *
                         Math.Cos(i * WavePhase(x, y, time));
            }

            return value;
        }
        /// <summary>
        /// The particle acceleration along the X-axis.
        /// </summary>
        public double WaveAccelerationU(double x, double y, double z, double time = 0)
        {
            var value = 0.0;
            for (var i = 1; i <= 5; i++)
            {
                // The factor i^2 omega^2 / k makes this the time derivative of the matching
                // WaveVelosityU term, because differentiating sin(i theta) brings out i omega and
                // turns it into cos.
                value += Phi(i, _lambda, _k * _d) * i * i * _omega * _omega / _k * Math.Cosh(i * _k * (z + _d)) *
                         Math.Cos(i * WavePhase(x, y, time));
            }

            return value;
        }

        /// <summary>
        /// The particle acceleration along the Z-axis.
        /// </summary>
        public double WaveAccelerationW(double x, double y, double z, double time = 0)
        {
            var value = 0.0;
            for (var i = 1; i <= 5; i++)
            {
                value += Phi(i, _lambda, _k * _d) * i * i * _omega * _omega / _k * Math.Sinh(i * _k * (z + _d)) * Math.Sin(i * WavePhase(x, y, time));
            }

            // Differentiating cos(i theta) in time gives -i omega sin(i theta), which is why the
            // sum is negated.
            return -value;
        }

        /// <summary>
        /// The fluid velocity along the X-axis.
        /// </summary>
        public double WaveVelosityU(double x, double y, double z, double time = 0)
        {
            var value = 0.0;
            for (var i = 1; i <= 5; i++)
            {
                // Velocity terms carry i omega / k on top of the potential amplitude. At z = -_d
                // the cosh factor is 1, so the horizontal velocity stays non-zero while
                // WaveVelosityW's sinh factor makes the vertical velocity 0.
                value += Phi(i, _lambda, _k * _d) * i * _omega / _k * Math.Cosh(i * _k * (z + _d)) * Math.Sin(i * WavePhase(x, y, time));
            }

            return value;
        }

        /// <summary>
        /// The fluid velocity along the Z-axis.
        /// </summary>
        public double WaveVelosityW(double x, double y, double z, double time = 0)
        {
            var value = 0.0;
            for (var i = 1; i <= 5; i++)
            {
                value += Phi(i, _lambda, _k * _d) * i * _omega / _k * Math.Sinh(i * _k * (z + _d)) * Math.Cos(i * WavePhase(x, y, time));
            }

            return value;
        }
        
        /// <summary>
        /// The hydrodynamic pressure.
        /// </summary>
        public double WaveHydrodynamicPressure(double x, double y, double z, double time = 0, double ro = 1025)
        {
            double unsteady = 0.0;

            for (var i = 1; i <= 5; i++)
            {
                // The unsteady term uses the factor i omega without the 1/k that the velocities
                // carry.
                unsteady += Phi(i, _lambda, _k * _d) * i * _omega * Math.Cosh(i * _k * (z + _d)) *
                         Math.Sin(i * WavePhase(x, y, time));
            }
            // Positive below still water, where z is negative: z = -10 with ro 1025 and g 9.81
            // gives 100552.5.
            double hydrostatic = -ro * _g * z;

            // This expands to ro * unsteady - ro * (u^2 + w^2) / 2. The velocities are recomputed
            // here, so each call evaluates the five-harmonic series three times.
            double secondOrderSteady = -ro * (-unsteady + (Math.Pow(WaveVelosityU(x, y, z, time), 2) + Math.Pow(WaveVelosityW(x, y, z, time), 2)) / 2);

            return  hydrostatic + secondOrderSteady;
        }
        
        /// <summary>
        /// The free surface level, zeta = zeta(x, t)
        /// </summary>
        public double FreeSurfaceLevel(double x, double y = 0, double time = 0)
        {
            double value = 0.0;
            for (var i = 1; i <= 5; i++)
            {
                // Each Etha amplitude is scaled by 1/_k before being weighted by the harmonic's
                // sine.
                value += Etha(i, _lambda, _k * _d) * Math.Sin(i*WavePhase(x, y, time))/_k;
            }
            return value;
        }

        private double WavePhase(double x, double y, double time)
        {
            if (_k < 0) throw new IndexOutOfRangeException("Wave number (_k) isn't calculated");
            // Phase for a wave travelling at _angle from the x-axis: with angle 0, k 0.05, x 10
            // and time 0 the phase is -0.5.
            return time * _omega - _k * x * Math.Cos(_angle) - _k * y * Math.Sin(_angle);
        }

        #endregion

        /// <summary>
        /// Residual whose zero GetWaveLenght finds with Newton's method; Value takes a wave number
        /// k.
        /// </summary>
        class WaveNumberFunction : IValue
        {
            readonly double _g;
            readonly double _d;
            double _lambda;
            readonly double _omega;

            public WaveNumberFunction(double waveLength, double waterDepth, double circularWaveFrequency, double accelerationOfGravity)
            {
                _omega = circularWaveFrequency;
                _g = accelerationOfGravity;
                _d = waterDepth;
                _lambda = waveLength;
            }
            public double Value(double k)
            {
                // With _lambda equal to 0 the bracket is 1, and the root satisfies the linear
                // dispersion relation omega^2 = g k tanh(kd).
                return _g*k*Math.Tanh(k*_d)*(1 + _lambda*_lambda*C1(k*_d) + Math.Pow(_lambda,4)*C2(k*_d)) - _omega*_omega;
            }
        }

        /// <summary>
        /// Same residual expressed in terms of wave length: Value converts lambda to k = 2 pi /
        /// lambda and also uses lambda in the correction bracket.
        /// </summary>
        class WaveLenghtFunction : IValue
        {
            readonly double _g;
            readonly double _d;
            readonly double _omega;

            public WaveLenghtFunction(double waveLength, double waterDepth, double circularWaveFrequency, double accelerationOfGravity)
            {
                _omega = circularWaveFrequency;
                _g = accelerationOfGravity;
                _d = waterDepth;
            }
            public double Value(double lambda)
            {
                double k = 2 * Math.PI / lambda;
                return _g * k * Math.Tanh(k * _d) * (1 + lambda * lambda * C1(k * _d) + Math.Pow(lambda, 4) * C2(k * _d)) - _omega * _omega;
            }
        }
    }
}
