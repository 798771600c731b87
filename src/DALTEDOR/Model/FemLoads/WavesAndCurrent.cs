/*
 * Solves a steady periodic wave on a two-layer fluid with a piecewise-linear current, using a
 * stream-function series, then samples velocities and accelerations through the depth at phase
 * angles from crest to trough. SetData stores the inputs. Run logs them, derives the current
 * components and damping, builds the phase grid, screens the height against a breaking limit, and
 * then calls Stream and VELOC in that order. Stream seeds the unknown vector _x with FillX and
 * WVLEN, then alternates SCALC, which reshapes the surface and interface, with CFF, which builds a
 * bordered least-squares system, solves it with SIMQ and applies a damped correction to _x. VELOC
 * reads _x, the trig tables, _eta and _zeta, and fills the result lists behind the array
 * properties. Every stage appends to one StringBuilder that nothing in the class clears, so
 * repeated runs accumulate in Log.
 */
namespace DALTEDOR.Model.FemLoads
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Arrays and lists here are used 1-based: index 0 of _theta and _x holds a -1.0 placeholder,
    /// and index 0 of _eta, _zeta and the tables is left unused, so every loop starts at 1.
    /// </summary>
    public class WavesAndCurrent
    {
        #region  Переменные класса

        /// <summary>
        /// Run sets this to true, which makes Stream compare each iteration's height error with the
        /// first one and restart with less damping when it grows.
        /// </summary>
        private bool _autoOff;
        /// <summary>
        /// Stream, CFF, SURFAS and FillX use this seven-digit value, while Run and VELOC use
        /// Math.PI.
        /// </summary>
        private const double PI = 3.1415927;
        /// <summary>
        /// Run splits the current into three parts: _uu0 is the bottom speed, _uu1 is the rise
        /// across the lower layer, and _uu2 is the rise across the upper layer. The lower-layer
        /// current is therefore uu0 + uu1·z/h, and the surface speed is uu0 + uu1 + uu2.
        /// </summary>
        private double _uu0;
        private double _uu1;
        private double _uu2;
        /// <summary>
        /// The number of phase points, θ = 0..π in 30 equal steps. CFF's Simpson sums need an odd
        /// point count, using 30 intervals taken in pairs.
        /// </summary>
        private const int Nthts = 31;
        /// <summary>
        /// Ix bounds the coefficient columns of the CFF work arrays, so the row length ll (3·order
        /// + 6) must stay at or below 52. Ic sizes the table rows, the _eta and _zeta arrays and
        /// the minimum VELOC profile length.
        /// </summary>
        private const int Ix = 52;
        private const int Ic = 100;
        private double _ro;
        private double _gravity = 9.810000;
        /// <summary>
        /// The count of vertical steps over the full depth in VELOC. Each step is (h + d) /
        /// _divisionsNumber. SetData overwrites the default of 80.
        /// </summary>
        private int _divisionsNumber = 80;
        private int _kMax;
        /// <summary>
        /// The fraction of each SIMQ correction that CFF adds to _x. Run turns 0 into 0.5 and caps
        /// it at 0.3 for shallow or near-breaking waves. Stream lowers it by 0.05 on each restart.
        /// </summary>
        private double _damp;
        /// <summary>
        /// The theory order N. The series uses _nn = 2N + 2 slots: N cosh/sinh pairs in the upper
        /// layer and N single terms in the lower layer.
        /// </summary>
        private int _nOrder;
        private double _ub;
        private double _ui;
        private double _us;
        /// <summary>
        /// _d is the upper-layer thickness, the interface depth below the mean surface. _dpt is the
        /// total depth. Run sets _h = _dpt − _d as the lower-layer thickness.
        /// </summary>
        private double _d;
        private double _dpt;
        private double _t;
        private double _ht;
        /// <summary>
        /// Holds a placeholder at 0, then phase angles θ₁ = 0 through θ₃₁ = π, so phase 1 is the
        /// crest and phase 31 the trough.
        /// </summary>
        private List<double> _theta;
        private int _nn;
        /// <summary>
        /// Surface elevation above the mean surface (_eta) and interface displacement (_zeta) at
        /// each phase point 1..31. Stream first sets them from linear theory; SCALC then replaces
        /// them on every pass.
        /// </summary>
        private double[] _eta;
        private double[] _zeta;
        /// <summary>
        /// Trig tables indexed [phase j, slot i] for odd i from 3 to _nn: _xf1 = cos(θⱼ·(i−1)/2)
        /// and _xf2 = sin(θⱼ·(i−1)/2). Slot 3 is cos θ, slot 5 is cos 2θ, and so on.
        /// </summary>
        private double[,] _xf1;
        private double[,] _xf2;
        /// <summary>
        /// Shared by every stage. Iteration residuals, coefficients and warnings are all appended
        /// here.
        /// </summary>
        private readonly StringBuilder _write = new StringBuilder();
        private string _msg153 = "********************************";
        private string _msg201 = "**** INPUT WAVE PARAMETERS ARE WITHIN THE ACCURACY OF THE BREAKING INDICATOR; IF SOLUTION IS NOT SUCCESSFUL, CHECK INPUT PARAMETERS.  ****";
        private string _msg200 = " CHECK INPUT PARAMETERS. WAVE HEIGHT EXCEEDS BREAKING WAVE HEIGHT OF APPROXIMATELY = ";
        private string _msg101 = " INITIAL STREAM FUNCTION COEFFICIENTS:";
        private string _msg100 = " ALL ETAS AGREE TO WITHIN .001 M. IN ITERATIONS ";
        private string _msg110 = " \nSOLUTION DIVERGING---PROGRAM IS RESTARTING WITH MORE DAMPING'";
        private string _msg120 = " *****CONVERGENCE IMPOSSIBLE *****\n     CHECK INPUT VARIABLES    ";
        private string _msg101Scalc = " ITERATIONS ON ETA FAILED TO CONVERGE";
        private string _msg102 = " WAVE HEIGHT AND ERROR:";
        private string _msg105 = " THETAS AND CALCULATED ETAS AND ZETAS";
        private string _msg29 = " SINH OR COSH ARG. TOO LARGE FOR TIME ";
        private string _msg28 = " SUM IS LESS THAN 0.0 FOR I =";
        private string _msg8899 = "  YI= ";
        private string _msg2356 = "  Y= ";
        private string _msg19 = "  BERNOULLI CONSTANT = ";
        private string _msg24p1 = "   RMS ERROR IN DFSBC = ";
        private string _msg24p2 = "   RMS HORIZONTAL VELOCITY ERROR AT INTERFACE = ";
        private string _msg24p3 = "   RMS VERTICAL VELOCITY ERROR AT INTERFACE = ";
        private string _msg124 = "   THE DISTRIBUTED DFSBC ERRORS: ";
        private string _msg96p1 = "  MSL= ";
        private string _msg96p2 = "  MEAN INTERFACE DISPLACEMENT =";
        private string _msg1191 = "  ITERATION ";
        private string _msg87 = " CFF MATRIX IS SINGULAR";
        private string _msg91 = " X(N)=";

        private string _msgNewCalc = "     Parameters:";
        private string _msgNewCalcWaveHeight = "     Wave Height = ";
        private string _msgNewCalcPeriod = "     Period = ";
        private string _msgNewCalcWaterDepth = "     Water Depth = ";
        private string _msgNewCalcInterfaceDepth = "     Interface Depth = ";
        private string _msgNewCalcSurfaceVelocity = "     Surface Velocity = ";
        private string _msgNewCalcInterfaceVelocity = "     Interface Velocity = ";
        private string _msgNewCalcBottomVelocity = "     Bottom Velocity = ";      
        private string _msgNewCalcTheoryOrder = "     Theory Order = ";
        private string _msgNewCalcDamp = "     Damp = ";
        private string _msgNewCalcNoOfIterations = "     No Of Iterations = ";
        private string _msgDensity = "     Ro (density) = ";
        private string _msgGravity = "     g (gravity) = ";
        /// <summary>
        /// The unknown vector. [1] is the wave length, [2] the surface stream value, [3.._nn] the
        /// upper-layer cosh/sinh coefficient pairs, [_nn+1] the interface stream value, and
        /// [_nn+2..ll−3] the lower-layer coefficients. The top three slots receive the constraint
        /// multipliers and are not updated.
        /// </summary>
        private List<double> _x = null;
        private double _h;
        private double _dTheta;

        private List<double> _resultZ = new List<double>();
        private List<double> _resultU = new List<double>();
        private List<double> _resultUcc = new List<double>();
        private List<double> _resultDudt = new List<double>();
        private List<double> _resultUmc = new List<double>();
        private List<double> _resultV = new List<double>();
        private List<double> _resultDvdt = new List<double>();
        private List<double> _resultPsi = new List<double>();
        private List<double> _resultAmpl = new List<double>();
        private List<double> _resultElev = new List<double>();

        private double _legPenetration;

        /// <summary>
        /// Before Stream runs, _x is null and this yields NaN. Afterwards FillX guarantees at least
        /// two entries, so [1] exists.
        /// </summary>
        public double WaveLength => _x?.Count > 0 ?_x[1]:double.NaN;

        /// <summary>
        /// Wave Pressure
        /// </summary>
        public double[] WavePressure => _resultPsi.ToArray();

        /// <summary>
        /// Values of vertical coordinate (z)
        /// </summary>
        public double[] WaveZ => _resultZ.ToArray();

        /// <summary>
        /// Horizontal Velocity u [m/sec]
        /// </summary>
        public double[] WaveVelocityU => _resultU.ToArray();
        /// <summary>
        /// Vertical Velocity v [m/sec]
        /// </summary>
        public double[] WaveVelocityV => _resultV.ToArray();

        /// <summary>
        /// In VELOC this is the current alone at each level: the linear profile of the sampled
        /// layer, stretched to the crest-phase interface and surface.
        /// </summary>
        public double[] WaveVelocityUcc => _resultUcc.ToArray();

        /// <summary>
        /// In VELOC this is the sampled u minus the current value above, leaving the wave-induced
        /// part.
        /// </summary>
        public double[] WaveVelocityUmc => _resultUmc.ToArray();

        /// <summary>
        /// Horizontal wave particle acceleration [m/sec/sec]
        /// </summary>
        public double[] WaveAccelerationU => _resultDudt.ToArray();

        /// <summary>
        /// Vertical wave particle acceleration [m/sec/sec]
        /// </summary>
        public double[] WaveAccelerationV => _resultDvdt.ToArray();

        /// <summary>
        /// Drops the -1 placeholder, leaving 31 angles. It is null until Run has built _theta.
        /// </summary>
        public double[] Thetas => _theta?.Skip(1).ToArray();
        /// <summary>
        /// Both properties return the complete accumulated log, input blocks and iteration output
        /// of every run included.
        /// </summary>
        public string Log => _write.ToString();
        public string LogPerElement => _write.ToString();

        #endregion

        #region  Конструкторы класса
        public WavesAndCurrent(WavesAndCurrentInputData data)
        {
            SetData(data);
        }

        /// <summary>
        /// Only copies inputs. Derived currents, _h and the phase grid are computed later in Run,
        /// and previous results and _x are left as they are until the next Run.
        /// </summary>
        public void SetData(WavesAndCurrentInputData data)
        {
            _ro = data.Density;                     //плотность жидкости (для внутренних волн разумно принимать 1024; для поверхностных ~ 1026)
            _gravity = data.Gravity;              //ускорение свободного падения, м/с2
            _ht = data.WaveHeight;                  //Высота волны, м
            _t = data.Period;                       //Период волны 
            _dpt = data.WaterDepth;                 //Общая глубина воды, м
            _d = data.InterfaceDepth;               //Глубина поверхности раздела пресной и соленой водной среды 
            _us = data.SurfaceVelocity;             //Скорость волны(скорость поверхностного слоя воды)
            _ui = data.InterfaceVelocity;           //Скорость верхнего слоя
            _ub = data.BottomVelocity;              //Скорость у дна
            _nOrder = data.TheoryOrder;             //Порядок волновой теории вычислений
            _damp = data.Damp;                      //Демпфирующий параметр 
            _kMax = data.NoOfIterations;            //Максимальное число итераций
            _legPenetration = data.LegPenetration; // примерная глубина свая под дно
            _divisionsNumber = data.NumberOfDivisions;
        }

        /// <summary>
        /// Reads the current fields, so after Run it returns the adjusted damping and iteration
        /// count (for example 0.5 and 30 when zeros were given), not the values originally passed
        /// in.
        /// </summary>
        public WavesAndCurrentInputData GetData()
        {
            return new WavesAndCurrentInputData
            {
                WaveHeight = _ht,                   //Высота волны, м
                Period = _t,                        //Период волны 
                WaterDepth = _dpt,                  //Общая глубина воды, м
                InterfaceDepth = _d,                //Глубина поверхности раздела пресной и соленой водной среды 
                SurfaceVelocity = _us,              //Скорость волны(скорость поверхностного слоя воды)
                InterfaceVelocity = _ui,            //Скорость верхнего слоя
                BottomVelocity = _ub,               //Скорость у дна
                TheoryOrder = _nOrder,              //Порядок волновой теории вычислений
                Damp = _damp,                       //Демпфирующий параметр 
                NoOfIterations = _kMax,             //Максимальное число итераций
                LegPenetration = _legPenetration,
                Density = _ro,                      //плотность жидкости (для внутренних волн разумно принимать 1024; для поверхностных ~ 1026)
                Gravity = _gravity,                 //ускорение свободного падения, м/с2
                NumberOfDivisions = _divisionsNumber
            };
        }

        #endregion  Конструкторы класса

        #region Запись данных в кэш
        /// <summary>
        /// Appends the run's input block to the log. Run calls it before clearing results, so each
        /// run's block sits ahead of that run's iteration output.
        /// </summary>
        private void WriteStartDataToLog()
        {
            _write.AppendLine(_msg153);
            _write.AppendLine(_msgNewCalc);
            _write.Append(_msgNewCalcPeriod);
            _write.Append(_t);
            _write.AppendLine();
            _write.Append(_msgNewCalcWaveHeight);
            _write.Append(_ht);
            _write.AppendLine();
            _write.Append(_msgNewCalcWaterDepth);
            _write.Append(_dpt);
            _write.AppendLine();
            _write.Append(_msgNewCalcInterfaceDepth);
            _write.Append(_d);
            _write.AppendLine();
            _write.Append(_msgNewCalcSurfaceVelocity);
            _write.Append(_us);
            _write.AppendLine();
            _write.Append(_msgNewCalcInterfaceVelocity);
            _write.Append(_ui);
            _write.AppendLine();
            _write.Append(_msgNewCalcBottomVelocity);
            _write.Append(_ub);
            _write.AppendLine();
            _write.Append(_msgNewCalcTheoryOrder);
            _write.Append(_nOrder);
            _write.AppendLine();
            _write.Append(_msgNewCalcDamp);
            _write.Append(_damp);
            _write.AppendLine();
            _write.Append(_msgNewCalcNoOfIterations);
            _write.Append(_kMax);
            _write.AppendLine();
            _write.AppendLine(_msg153);
            _write.AppendLine();
            _write.AppendLine(_msgGravity + _gravity.ToString());
            _write.AppendLine();
            _write.AppendLine(_msgDensity + _ro.ToString());
        }

        #endregion Запись данных в кэш

        #region Методы вычислений

        /// <summary>
        /// Empties only the output lists. _x, _eta, _zeta and the tables are rebuilt by Stream.
        /// </summary>
        private void ClearResults()
        {
            _resultZ.Clear();
            _resultU.Clear();
            _resultUcc.Clear();
            _resultDudt.Clear();
            _resultUmc.Clear();
            _resultV.Clear();
            _resultDvdt.Clear();
            _resultPsi.Clear();
            _resultAmpl.Clear();
            _resultElev.Clear();
        }

        /// <summary>
        /// Copies the inputs and the result lists into new lists. The log, _x, _theta, _eta, _zeta
        /// and the tables are not carried over, so the copy reports WaveLength NaN and Thetas null
        /// until it runs itself.
        /// </summary>
        public WavesAndCurrent Clone()
        {
            WavesAndCurrent wavesAndCurrent = new WavesAndCurrent(GetData());

            wavesAndCurrent._resultZ = new List<double>(_resultZ);
            wavesAndCurrent._resultU = new List<double>(_resultU);
            wavesAndCurrent._resultUcc = new List<double>(_resultUcc);
            wavesAndCurrent._resultDudt = new List<double>(_resultDudt);
            wavesAndCurrent._resultUmc = new List<double>(_resultUmc);
            wavesAndCurrent._resultV = new List<double>(_resultV);
            wavesAndCurrent._resultDvdt = new List<double>(_resultDvdt);
            wavesAndCurrent._resultPsi = new List<double>(_resultPsi);
            wavesAndCurrent._resultAmpl = new List<double>(_resultAmpl);
            wavesAndCurrent._resultElev = new List<double>(_resultElev);

            return wavesAndCurrent;
        }

        //Метод
        public bool Run()
        {
            WriteStartDataToLog();

            ClearResults();

            // Selects Stream's divergence handling, which restarts with lower damping when the
            // error grows.
            _autoOff = true;
            // 30 intervals over π give Δθ = π/30, so 31 phase points span crest to trough. This
            // value must match Nthts − 1 and CFF's Simpson interval count.
            int divisions = 30;
            //Разделяем отрезок на 30 частей
            //!  Angular increment
            _dTheta = Math.PI / divisions;

            //!  Number of terms in summation
            _nn = _nOrder * 2 + 2;

            //!  Define thw water depth
            _h = _dpt - _d;

            //!  Bottom velocity
            _uu0 = _ub;

            _uu1 = _ui - _ub;

            _uu2 = _us - _ui;

            //! If damping was not specified set to be 0.5
            if (SystemTypesExtensions.IsZero(_damp, 1e-10))
            {
                // A zero damping would leave _x unchanged on every iteration.
                _damp = 0.5;
            }

            //! If maxiterations were not specified set 
            //! to be 30
            if (_kMax == 0)
            {
                // Without this, a zero count would skip the iteration loop in Stream, and only the
                // final SCALC/CFF pass would run.
                _kMax = 30;
            }

            //! Initialize theta
            _theta = new List<double>();
            // Index 0 is a placeholder, so _theta[1] = 0 and, after 30 additions, _theta[31] = π.
            _theta.Add(-1.0000);
            _theta.Add(0.0000);

            for (int i = 2; i <= Nthts; i++)
            {
                _theta.Add(_theta.Last() + _dTheta);
            }

            //!! Check the wave properties for breaking waves

            double waveVelocity;

            double waveHeightBreak2;

            double waveHeightBreak;

            // Both ratios are lengths divided by T², which makes the breaking test depend only on
            // H/T² and d/T².
            waveVelocity = _ht / (_t * _t);

            waveHeightBreak2 = _dpt / (_t * _t);

            // For d/T² below 0.075, damping is capped at 0.3 regardless of the wave height.
            if (waveHeightBreak2 < 0.075 && _damp > 0.3)
            {
                _damp = 0.3;
            }

            // The breaking limit in H/T² is 0.873·tanh(0.8935·d/T²). Example: d = 20, T = 10 gives
            // d/T² = 0.2, tanh(0.1787) ≈ 0.1768, and a limit of ≈ 0.1543, about 15.4 m of height.
            // An H of 5 gives 0.05, below 0.75 of the limit.
            waveHeightBreak = 0.873 * Math.Sinh(0.8935 * waveHeightBreak2) / Math.Cosh(0.8935 * waveHeightBreak2);

            if (waveVelocity / waveHeightBreak > 0.75 && _damp > 0.3)
            {
                _damp = 0.3;
            }

            // More than 0.01 above the limit: the estimated breaking height (limit·T²) is logged,
            // and the run stops with no results.
            if (waveVelocity - waveHeightBreak > 0.01)
            {
                double waveHeightBreak1 = waveHeightBreak * _t * _t;
                _write.AppendLine();
                _write.Append(_msg200);
                _write.Append(waveHeightBreak1);

                //Input is not correct
                return false;
            }
            else
            {
                // Clearly below the limit (by more than 0.01, as in the H = 5 example): solve
                // without a warning. The band within ±0.01 takes the else branch, which logs a
                // caution and then solves the same way.
                if (waveVelocity - waveHeightBreak < -0.01)
                {
                    if (!Stream())
                    {
                        return false;
                    }

                    VELOC();
                    return true;
                }
                else
                {
                    _write.AppendLine();
                    _write.Append(_msg201);

                    if (!Stream())
                    {
                        return false;
                    }

                    VELOC();
                    return true;
                }
            }
        }

        //Метод
        public double GetVelocityAtPoint(double z)
        {
            // Evaluates only the lower-layer linear current uu0 + uu1·z/h, with z measured up from
            // the bottom. Above z = h it extrapolates that line instead of switching to the uu2
            // slope. The fields it reads are set by Run.
            double ua = 0.00;
            double u1 = _uu0;
            double u2 = _uu1;
            double u3 = _uu2;
            double h1 = _h;

            ua = u1 + u2 * z / h1 + ua;
            return ua;
        }

        //Метод волны
        private void VELOC()
        {
            // For each phase, the method walks z up from the bottom in steps of dz. It uses the
            // lower-layer series up to the interface h + zeta[k], then the upper-layer series up
            // to the surface, placing a final sample exactly on the surface. Each sample appends
            // one entry to every result list, so the lists hold 31 profiles back to back; _resultZ
            // restarting at 0 marks each new phase.
            int nn = _nn;
            int nthts = Nthts;
            double h = _h;
            double d = _d;
            List<double> x = _x;
            double t = _t;
            double[,] xf1 = _xf1;
            double[,] xf2 = _xf2;
            double uu0 = _uu0;
            double uu1 = _uu1;
            double uu2 = _uu2;
            double[] eta = _eta;
            double[] zeta = _zeta;

            // Sized for the tallest column plus slack, never below Ic + 1. Example: depth 20, 80
            // divisions, dz = 0.25 and a maximum eta of 3 give 23/0.25 + 4 = 96, so 101 is used.
            int profileSize = Math.Max(Ic + 1, (int)((h + d + eta.Max()) / ((h + d) / _divisionsNumber)) + 4);
            double[] psi1C = new double[profileSize];
            double[] psi2C = new double[profileSize];
            double[] difa = new double[profileSize];

            // Same index layout as CFF: lower-layer coefficients occupy _x[mp..mm], with mm = ll −
            // 3.
            int ll = nn + (nn - 2) / 2 + 4;
            int mm = ll - 3;
            int m = nn + 1;
            int mp = nn + 2;
            int nt = nthts - 1;
            double ddd = h + d;
            // rdwv is the celerity L/T and rkwv the wave number 2π/L. rlwv·(n−1) for odd n also
            // gives k, 2k, 3k, …, so both layers use the same harmonics.
            double rdwv = x[1] / t;
            double rkwv = 2.0 * Math.PI / x[1];
            double rlwv = Math.PI / x[1];
            double dz = ddd / _divisionsNumber;
            // After the phase loop this holds one more than the number of levels in the last phase
            // (the trough), which bounds the comparison at the end.
            int isum = 0;

            for (int k = 1; k <= nthts; k++)
            {
                int indm = 0;
                isum = 0;
                // The first sample is at z = 0 on the bottom, stored at profile index 1.
                double z = -dz;
 
                z = z + dz;
                isum++;
                while (z <= h + zeta[k])
                {
                    double u = 0.0;
                    double v = 0.0;
                    double dvdt = 0.0;
                    double dududy = 0.0;
                    double dvdy = 0.0;

                    // Lower-layer harmonic j = n − m runs from 1 to the order. Table slot 2j + 1
                    // holds cos(jθ) and sin(jθ), and z is measured from the bottom, so sinh is 0
                    // and cosh is 1 at z = 0.
                    for (int n = mp; n <= mm; n++)
                    {
                        int nt1 = n - m;
                        int nt2 = nt1;
                        double temp1 = nt2 * rkwv;
                        int nt3 = nt1 * 2 + 1;
                        double sh = Math.Sinh(temp1 * z);
                        double ch = Math.Cosh(temp1 * z);
                        u = u - temp1 * x[n] * ch * xf1[k, nt3];
                        v = v - temp1 * x[n] * sh * xf2[k, nt3];
                        dududy = dududy + x[n] * sh * xf1[k, nt3];
                        dvdt = dvdt + temp1 * temp1 * x[n] * ch * xf2[k, nt3];
                        dvdy = dvdy - temp1 * temp1 * x[n] * sh * xf1[k, nt3];
                    }

                    //!          Calculating u and dvdt
                    u = uu0 + uu1 * z / h + u;
                    // z1 is the height relative to the mean surface, so this stream value includes
                    // the celerity and the current integrated from the surface down.
                    double z1 = z - ddd;
                    dududy = dududy - (uu0 - rdwv) * z1 - uu1 * (ddd * z1 + z1 * z1 / 2.0) / h;
                    // In a frame moving at rdwv the flow is steady, so each acceleration is formed
                    // from the convective products with the relative speed u − rdwv.
                    double dudt = (u - rdwv) * dvdt + v * (dvdy + uu1 / h);
                    double dvdt1 = (u - rdwv) * dvdy - v * dvdt;

                    // The current is stretched to the crest-phase interface height h + zeta[1] at
                    // every phase.
                    double cc1 = uu1 * z / (h + zeta[1]) + uu0;
                    double cc2 = u - cc1;

                    // Calculating result
                    _resultPsi.Add(dududy);
                    _resultU.Add(u);
                    _resultUcc.Add(cc1);
                    _resultUmc.Add(cc2);
                    _resultV.Add(v);
                    _resultDudt.Add(dudt);
                    _resultDvdt.Add(dvdt1);
                    _resultZ.Add(z);
                    // Phase 1 (crest) is kept in psi2C. Every later phase overwrites psi1C, so
                    // after the loop psi1C holds the trough profile.
                    if (k == 1)
                    {
                        psi2C[isum] = u;
                    }
                    else
                    {
                        psi1C[isum] = u;
                    }

                    z = z + dz;
                    isum++;
                }

                // The do-while samples at least once in the upper layer even if the first step
                // already passes the surface.
                bool ju = true;
                do
                {
                    double u = 0.0;
                    double v = 0.0;
                    double temp2 = 0.0;
                    double dvdt = 0.0;
                    double dvdy = 0.0;

                    for (int n = 3; n <= nn; n = n + 2)
                    {
                        // In the upper layer z − ddd is measured from the mean surface, and each
                        // cosh/sinh pair of coefficients x[n], x[n+1] shares one harmonic.
                        int m0 = n - 1;
                        double rldpsm = rlwv * m0;
                        double sh = Math.Sinh(rldpsm * (z - ddd));
                        double ch = Math.Cosh(rldpsm * (z - ddd));
                        double c1 = x[n] * ch + x[n + 1] * sh;
                        double c2 = x[n] * sh + x[n + 1] * ch;
                        u = u - rldpsm * c1 * xf1[k, n];
                        v = v - rldpsm * c2 * xf2[k, n];
                        temp2 = temp2 + c2 * xf1[k, n];
                        dvdt = dvdt + rldpsm * rldpsm * c1 * xf2[k, n];
                        dvdy = dvdy - rldpsm * rldpsm * c2 * xf1[k, n];
                    }

                    //! Calculating u and dvdt
                    u = u + uu0 + uu1 + uu2 - uu2 * (ddd - z) / d;
                    double z1 = z - ddd;
                    // Upper-layer stream value: the uniform part uu0 + uu1 + uu2 − c plus the
                    // quadratic contribution of the uu2 shear over depth d.
                    temp2 = temp2 - (uu0 + uu1 + uu2 - rdwv) * z1 - uu2 * z1 * z1 / (2.0 * d);
                    double dudt = (u - rdwv) * dvdt + v * (dvdy + uu2 / d);
                    double dvdt1 = (u - rdwv) * dvdy - v * dvdt;

                    // The upper current is stretched between the crest-phase interface and crest
                    // surface, reaching uu0 + uu1 + uu2 at the crest.
                    double cc1 = uu2 * (z - (zeta[1] + h)) / (d + eta[1] - zeta[1]) + (uu1 + uu0);
                    double cc2 = u - cc1;

                    // Calculating result
                    _resultPsi.Add(temp2);
                    _resultU.Add(u);
                    _resultUcc.Add(cc1);
                    _resultUmc.Add(cc2);
                    _resultV.Add(v);
                    _resultDudt.Add(dudt);
                    _resultDvdt.Add(dvdt1);
                    _resultZ.Add(z);
                    if (k == 1)
                    {
                        psi2C[isum] = u;
                    }
                    else
                    {
                        psi1C[isum] = u;
                    }

                    z = z + dz;
                    isum++;

                    // The first crossing clamps z to the surface, so one more sample lands exactly
                    // on it. The second crossing ends the column.
                    if (z > ddd + eta[k])
                    {
                        if (indm == 0)
                        {
                            z = ddd + eta[k];
                            indm = 1;
                        }
                        else
                        {
                            ju = false;
                        }
                    }
                } while (ju);
            }

            // The comparison covers the trough column's levels. The crest column is at least as
            // tall there, so both arrays are filled over that range.
            int errorIndex = isum - 1;
            for (int k = 1; k <= errorIndex; k++)
            {
                // Half the difference between trough and crest u at the same level index. For
                // example, trough 1.2 and crest 2.0 give −0.4.
                difa[k] = psi1C[k] - psi2C[k];
                difa[k] = difa[k] / 2.0;
                // Sample k was taken at z = (k − 1)·dz, and the stored elevation here is k·dz.
                double crestLocation = k * dz;
                _resultElev.Add(crestLocation);
                _resultAmpl.Add(difa[k]);
            }
        }

        # region Расчет Стримфунции
        //Метод
        /// <summary>
        /// Выполняет вычисления
        /// </summary>
        /// <returns> Returns false if convergence is impossible </returns>
        private bool Stream()
        {
            double ck;

            // FillX returns the count of unknowns, ll − 3 (12 for order 3), and leaves _x holding
            // the linear-theory seed.
            int m = FillX(_nn);

            _write.AppendLine();
            _write.AppendLine(_msg101);
            // Logs the m seed values after the placeholder.
            _write.AppendLine(string.Join(";\t", _x.Skip(1).Take(m).Select(x => x.ToString()).ToArray()));

            // Fills only rows 1..31 and odd columns 3.._nn. Example: column 3 at θ = π gives cos π
            // = −1 and sin π ≈ 0.
            _xf1 = new double[Ic + 1, Ix + 1];
            _xf2 = new double[Ic + 1, Ix + 1];
            for (int j = 1; j <= Nthts; j++)
            {
                for (int i = 3; i <= _nn; i = i + 2)
                {
                    ck = (i - 1) / 2.0000;
                    _xf1[j, i] = Math.Cos(_theta[j] * ck);
                    _xf2[j, i] = Math.Sin(_theta[j] * ck);
                }
            }

            // This holds the wave number 2π/L, not a length.
            double waveLength = 2 * PI / _x[1];
            _eta = new double[Ic + 1];
            _zeta = new double[Ic + 1];
            for (int j = 1; j <= Nthts; j++)
            {
                // Linear seed: eta = (H/2)·cos θ, so with H = 5 the crest is 2.5 and the trough
                // −2.5, matching the target height.
                _eta[j] = _ht * _xf1[j, 3] / 2.0;
                // The interface displacement is scaled by sinh(k·h)/sinh(k·dpt), the linear-theory
                // decay from the surface down to the interface level.
                _zeta[j] = Math.Sinh(waveLength * (_dpt - _d)) / Math.Sinh(waveLength * _dpt) * _eta[j];
            }

            double err0 = 0.0;
            double err = 0.0;

            // Each iteration reshapes the surfaces for the current _x, then applies one damped
            // Newton-type correction to _x.
            for (int k = 1; k <= _kMax; k++)
            {
                // The error used for divergence checks is SCALC's height mismatch only. CFF's
                // wider residuals go to the log.
                err = SCALC(k);
                CFF(_damp, 0, k, err);

                if (_autoOff)
                {
                    // The first iteration's error is the reference. Any later rise restarts the
                    // solve from the FillX seed by recursion, with damping 0.05 lower. The
                    // recursion depth is bounded because damping falls to zero: from 0.5 that is
                    // at most about ten restarts.
                    if (k == 1) err0 = err;

                    if (err > err0)
                    {
                        _damp = _damp - .05;
                        if (_damp <= 0)
                        {
                            _write.AppendLine(_msg120);
                            return false;
                        }
                        _write.AppendLine(_msg110);
                        // The restart's result is returned, and its own iterations replace the
                        // rest of this loop.
                        return Stream();
                    }
                }
                else
                {
                    if (err < 0.010)
                    {
                        break;
                    }
                }
            }

            // The closing pass refreshes eta and zeta and logs the residuals. With ifset = 1, CFF
            // returns before solving, so _x is unchanged. The method reports success here whatever
            // the final residuals are.
            err = SCALC(_kMax);
            CFF(_damp, 1, _kMax, err);
            return true;
        }
        //Метод
        private void CFF(double damp, int ifset, int ki, double toterr)
        {
            // rlwv·(n−1) and rkwv·j give the same harmonics for the upper and lower layers
            // respectively. rdwv is the celerity, whose derivative with respect to _x[1] is 1/T.
            double rlwv = PI / _x[1];
            double rkwv = 2.0 * PI / _x[1];
            List<double> x = _x;
            double[] eta = _eta;
            double[] zeta = _zeta;
            double[,] xf1 = _xf1;
            double[,] xf2 = _xf2;
            double spbc = 0.0;
            double grav = _gravity; ;
            int nthts = Nthts;
            int m = _nn + 1;
            int mp = _nn + 2;
            // Row length of the linear system: unknowns 1..l3, plus three multiplier rows l2, l1
            // and ll for the mean-surface, mean-interface and height constraints.
            int ll = _nn + (_nn - 2) / 2 + 4;
            int l1 = ll - 1;
            int l2 = ll - 2;
            int l3 = ll - 3;
            double rdwv = _x[1] / _t;
            double[] c1 = new double[Ix + 1];
            double[] c2 = new double[Ix + 1];
            double[,] a = new double[Nthts + 1, Ix + 1];
            double[,] dudzeta = new double[Nthts + 1, Ix + 1];
            double[,] heta = new double[Nthts + 1, Ix + 1];
            double[,] c = new double[Nthts + 1, Ix + 1];
            double[,] b = new double[Nthts + 1, Ix + 1];
            double[,] teta = new double[Nthts + 1, Ix + 1];
            double[,] dvdzeta = new double[Nthts + 1, Ix + 1];
            double[] cs = new double[Ix + 1];
            double[] cc = new double[Ix + 1];
            double[] bernoulli = new double[Nthts + 1];
            // Holds the ll × ll system column-major (entry row r, column c at (c−1)·ll + r). 1765
            // slots fit ll ≤ 42, which means order ≤ 12.
            double[] ter = new double[1765];
            double[] ddtae = new double[Nthts + 1];
            double[] dfsbc = new double[Nthts + 1];
            double[] rbc = new double[Nthts + 1];
            double[] rvelc = new double[Nthts + 1];
            double[] rvele = new double[Ix + 1];
            double[] vInterfaceUpper = new double[Nthts + 1];
            double[] vInterfaceLower = new double[Nthts + 1];

            // Values of summation to loop over
            for (int j = 1; j <= ll; j++)
            {
                c1[j] = 0.0;
                c2[j] = 0.0;
                for (int i = 1; i <= Nthts; i++)
                {
                    a[i, j] = 0.0;
                    dudzeta[i, j] = 0.0;
                    heta[i, j] = 0.0;
                    c[i, j] = 0.0;
                    b[i, j] = 0.0;
                    teta[i, j] = 0.0;
                    dvdzeta[i, j] = 0.0;
                }
            }

            //''Constants in the summation of the integral term
            c1[1] = 1.0 / _t;

            // Per phase, the loop computes velocities at the surface and on both sides of the
            // interface, plus the derivative of each residual with respect to every unknown.
            // Column 1 is the wave length; columns 2 and m are the two stream constants.
            for (int k = 1; k <= Nthts; k++)
            {
                // Raising the surface stream value x[2] shifts the surface condition by −1.
                b[k, 2] = -1.0;

                double uTemp = 0.0;
                double vTemp = 0.0;
                double fTemp = 0.0;
                double loka = 0.0;
                vInterfaceLower[k] = 0.0;
                vInterfaceUpper[k] = 0.0;

                cs[1] = 0.0;
                cc[1] = 0.0;

                double TBC2 = _uu2 / _d;

                double ck1 = 0.0;
                // Column 1 of a and dvdzeta starts from −1/T, the derivative of −rdwv in the lower
                // and upper interface velocities.
                a[k, 1] = (-1.0) / _t;

                dvdzeta[k, 1] = (-1.0) / _t;

                double ck2 = _uu2 / _d;
                double teta2 = 0.0;
                // The first column of b and teta collects the wave-length derivatives. Scaling a
                // length by L gives terms of the form −z·∂/∂z / L.
                b[k, 1] = eta[k] / _t;

                teta[k, 1] = zeta[k] / _t;
                // The interface position in upper-layer coordinates, measured from the mean
                // surface, so it is negative below the surface.
                double zetaValue = -_d + zeta[k];

                // Upper-layer pair loop: cn1/cn2 are evaluated at the surface and cn3/cn4 at the
                // interface. This gives horizontal and vertical speeds and, in b, cs, cc, teta,
                // dvdzeta and heta, their sensitivities to each coefficient.
                for (int n = 3; n <= _nn; n = n + 2)
                {
                    int m0 = n - 1;
                    double rkn = rlwv * m0;
                    double sh1 = Math.Sinh(rkn * eta[k]);
                    double ch1 = Math.Cosh(rkn * eta[k]);
                    double sh2 = Math.Sinh(rkn * zetaValue);
                    double ch2 = Math.Cosh(rkn * zetaValue);

                    double cn1 = x[n] * ch1 + x[n + 1] * sh1; //sinh, cosh to eta
                    double cn2 = x[n] * sh1 + x[n + 1] * ch1; // cosh to eta
                    double cn3 = x[n] * ch2 + x[n + 1] * sh2; // sinh, cosh to zeta
                    double cn4 = x[n] * sh2 + x[n + 1] * ch2; // cosh to zeta

                    uTemp = uTemp - rkn * cn1 * xf1[k, n];
                    vTemp = vTemp - rkn * cn2 * xf2[k, n];

                    loka = loka - rkn * cn3 * xf1[k, n];

                    vInterfaceUpper[k] = vInterfaceUpper[k] - rkn * cn4 * xf2[k, n];

                    teta[k, 1] = teta[k, 1] - rkn * zetaValue * cn3 * xf1[k, n] / x[1];
                    b[k, 1] = b[k, 1] - rkn * eta[k] * cn1 * xf1[k, n] / x[1];
                    cc[n] = -rkn * sh1 * xf2[k, n];
                    cc[n + 1] = -rkn * ch1 * xf2[k, n];
                    heta[k, n] = -rkn * sh2 * xf2[k, n];
                    heta[k, n + 1] = -rkn * ch2 * xf2[k, n];
                    teta2 = teta2 - rkn * rkn * cn3 * xf2[k, n];
                    ck1 = ck1 - rkn * rkn * cn1 * xf2[k, n];
                    dvdzeta[k, n] = -rkn * ch2 * xf1[k, n];
                    dvdzeta[k, n + 1] = -rkn * sh2 * xf1[k, n];
                    b[k, n] = sh1 * xf1[k, n];
                    b[k, n + 1] = ch1 * xf1[k, n];
                    dvdzeta[k, 1] = (rkn * cn3 + rkn * rkn * zetaValue * cn4) * xf1[k, n] / x[1] + dvdzeta[k, 1];
                    cs[1] = cs[1] + (rkn * cn1 + rkn * rkn * eta[k] * cn2) * xf1[k, n] / x[1];
                    cs[n] = -rkn * ch1 * xf1[k, n];
                    cs[n + 1] = -rkn * sh1 * xf1[k, n];
                    TBC2 = TBC2 - rkn * rkn * cn2 * xf1[k, n];
                    ck2 = ck2 - rkn * rkn * cn4 * xf1[k, n];
                    teta[k, n] = sh2 * xf1[k, n];
                    teta[k, n + 1] = ch2 * xf1[k, n];
                    heta[k, 1] = heta[k, 1] + (rkn * rkn * zetaValue * cn3 + cn4 * rkn) * xf2[k, n] / x[1];
                    cc[1] = cc[1] + (rkn * cn2 + rkn * rkn * eta[k] * cn1) * xf2[k, n] / x[1];
                }
                // Lower-layer terms are evaluated at the interface height h + zeta[k] above the
                // bottom. a and dudzeta are the lower-side horizontal and vertical velocity
                // sensitivities.
                for (int n = mp; n <= l3; n++)
                {
                    int m0 = n - m;
                    int nt1 = m0;
                    double temp2 = nt1 * rkwv;
                    int nt2 = m0 * 2 + 1;
                    double sh = Math.Sinh(temp2 * (_h + zeta[k]));
                    double ch = Math.Cosh(temp2 * (_h + zeta[k]));
                    fTemp = fTemp - temp2 * x[n] * ch * xf1[k, nt2];
                    vInterfaceLower[k] = vInterfaceLower[k] - temp2 * x[n] * sh * xf2[k, nt2];
                    a[k, 1] = a[k, 1] + temp2 / x[1] * x[n] * xf1[k, nt2] * (ch + sh * temp2 * (_h + zeta[k]));
                    dudzeta[k, 1] = dudzeta[k, 1] + temp2 / x[1] * x[n] * xf2[k, nt2] * (sh + ch * temp2 * (_h + zeta[k]));
                    a[k, n] = -temp2 * ch * xf1[k, nt2];
                    dudzeta[k, n] = -temp2 * sh * xf2[k, nt2];
                }
                // uSurface is the horizontal surface velocity relative to the wave. rbc and dfsbc
                // are the relative horizontal velocities just above and just below the interface;
                // their mismatch is reported as the horizontal interface error.
                double uSurface = _uu0 + _uu1 + _uu2 - rdwv + uTemp + _uu2 * eta[k] / _d;
                rbc[k] = loka + _uu0 + _uu1 - rdwv + _uu2 * zeta[k] / _d;
                dfsbc[k] = fTemp + _uu0 + _uu1 - rdwv + _uu1 * zeta[k] / _h;
                cs[2] = 0.0;
                cc[2] = 0.0;

                double coef1 = 1.0;
                // c[k,n] is the derivative of the Bernoulli head eta + (u² + v²)/2g. The eta
                // derivative b is augmented by u/g and v/g times the velocity derivatives. The c1
                // term carries the celerity's dependence on wave length.
                double ratio1 = uSurface / grav;
                double coef2 = -ratio1;
                double ratio2A = vTemp / grav;
                // Raising the interface stream value x[m] shifts the interface condition by −1.
                teta[k, m] = -1.0;
                for (int j = 1; j <= m; j++)
                {
                    // Dividing by the relative velocity converts a stream-function sensitivity
                    // into a displacement sensitivity, since δη = −δψ / (∂ψ/∂z). A zero uSurface
                    // or rbc[k] makes these infinite.
                    b[k, j] = b[k, j] / uSurface;
                    teta[k, j] = teta[k, j] / rbc[k];
                }
                dvdzeta[k, m] = -ck2 / rbc[k];
                heta[k, m] = -teta2 / rbc[k];
                for (int n = 1; n <= _nn; n++)
                {
                    dvdzeta[k, n] = dvdzeta[k, n] + ck2 * teta[k, n];
                    heta[k, n] = heta[k, n] + teta2 * teta[k, n];
                    c[k, n] = coef1 * b[k, n] + ratio1 * (cs[n] + TBC2 * b[k, n]) + ratio2A * (cc[n] + ck1 * b[k, n]) + coef2 * c1[n];
                }
                // The head is evaluated at each phase. Its mean over the 31 phases serves as the
                // Bernoulli constant, and the spread about that mean is what the solve reduces.
                bernoulli[k] = eta[k] + 1.0000 / (2 * grav) * (uSurface * uSurface + vTemp * vTemp);
                spbc = spbc + bernoulli[k];
            } // k
            spbc = spbc / nthts;
            _write.AppendLine();
            _write.Append(_msg19);
            _write.Append(spbc);

            // Column means of c. Subtracting them in the normal equations leaves the unknown
            // constant out of the fit.
            for (int n = 1; n <= _nn; n++)
            {
                c2[n] = 0.0;
                for (int k = 1; k <= Nthts; k++)
                {
                    c2[n] = c2[n] + c[k, n];
                }
                c2[n] = c2[n] / nthts;
            }
            double sumRmsD = 0.0;
            double sumDFSBC = 0.0;
            double sum = 0.0;
            for (int j = 1; j <= Nthts; j++)
            {
                // ddtae is the head deviation, rvelc the horizontal velocity jump across the
                // interface, and dproz the vertical jump. Their RMS values over 31 phases are
                // logged as the three residuals.
                ddtae[j] = bernoulli[j] - spbc;
                rvelc[j] = rbc[j] - dfsbc[j];
                double dproz = vInterfaceUpper[j] - vInterfaceLower[j];
                sumDFSBC = dproz * dproz + sumDFSBC;
                sum = ddtae[j] * ddtae[j] + sum;
                sumRmsD = rvelc[j] * rvelc[j] + sumRmsD;
            }
            sumDFSBC = Math.Sqrt(sumDFSBC / nthts);
            sum = Math.Sqrt(sum / nthts);
            sumRmsD = Math.Sqrt(sumRmsD / nthts);
            _write.AppendLine();
            _write.Append(_msg24p1);
            _write.Append(sum);
            _write.AppendLine();
            _write.Append(_msg24p2);
            _write.Append(sumRmsD);
            _write.AppendLine();
            _write.Append(_msg24p3);
            _write.Append(sumDFSBC);
            _write.AppendLine();
            _write.Append(_msg124);
            _write.Append(string.Join("; ", ddtae.Skip(1).Take(Nthts).Select(e => e.ToString()).ToArray()));
            _write.AppendLine();

            // ''Formulate solution matrix column statement numbers            
            int isub = 30;
            int nt = _nn + 3;
            int confs = 0;
            // Column i, rows 1..l3: normal-equation entries Σₖ over phases of the products of the
            // three residual sensitivities. Rows l2 and l1 get Simpson integrals of the surface
            // and interface sensitivities over θ; row ll gets the crest-minus-trough sensitivity.
            for (int i = 1; i <= l3; i++)
            {
                for (int j = 1; j <= ll; j++)
                {
                    confs++;
                    ter[confs] = 0.0;   //'Clear current summation
                    if (j <= l3)
                    {
                        int j1 = j;
                        for (int k = 1; k <= nthts; k++)
                        {
                            ter[confs] = ter[confs] + (c[k, i] - c2[i]) * (c[k, j1] - c2[j1]) +
                                                    (dvdzeta[k, i] - a[k, i]) * (dvdzeta[k, j1] - a[k, j1]) +
                                                    (heta[k, i] - dudzeta[k, i]) * (heta[k, j1] - dudzeta[k, j1]);
                        }
                        continue;
                    }
                    if (j <= l2)
                    {
                        for (int nt1 = 2; nt1 <= isub; nt1 = nt1 + 2)
                        {
                            // Simpson's rule on pairs of intervals: with a constant integrand of
                            // 1, 15 pairs × 6 × (π/30)/3 = π.
                            ter[confs] = ter[confs] + b[nt1 - 1, i] + 4 * b[nt1, i] + b[nt1 + 1, i];//Calculate Simpson's Rule
                        }
                        ter[confs] = ter[confs] * _dTheta / 3.0000;
                        continue;
                    }
                    if (j != ll)
                    {
                        for (int nt1 = 2; nt1 <= isub; nt1 = nt1 + 2)
                        {
                            ter[confs] = ter[confs] + teta[nt1 - 1, i] + 4 * teta[nt1, i] + teta[nt1 + 1, i];//Calculate Simpson's Rule            
                        }
                        ter[confs] = ter[confs] * _dTheta / 3.0000;
                        continue;
                    }
                    // The sensitivity of the height eta₁ − eta₃₁ to unknown i.
                    ter[confs] = b[1, i] - b[nthts, i];
                }
            }
            // The three border columns mirror the constraint rows, making the matrix symmetric.
            // Their own rows l2..ll stay zero, as a Lagrange multiplier system requires.
            for (int i = 1; i <= ll; i++)
            {
                confs++;
                ter[confs] = 0.0;
                if (i < l2)
                {
                    int nt1 = i * ll - 2;
                    ter[confs] = ter[nt1];
                }
            }
            for (int i = 1; i <= ll; i++)
            {
                confs++;
                ter[confs] = 0.0;
                if (i < l2)
                {
                    int nt1 = i * ll - 1;
                    ter[confs] = ter[nt1];
                }
            }
            for (int i = 1; i <= ll; i++)
            {
                confs++;
                ter[confs] = 0.0;
                if (i < l2)
                {
                    int nt1 = i * ll;
                    ter[confs] = ter[nt1];
                }
            }

            //'Write the right hand side of the simq
            int coef = 0;
            // Rows 1..l3 take each residual weighted by its sensitivity. The first row at or above
            // l2 then takes the Simpson integrals of eta and zeta, which are the current
            // mean-surface and mean-interface offsets, and the loop stops there, leaving coef =
            // l2.
            for (int i = 1; i <= l1; i++)
            {
                rvele[i] = 0.0;
                rvele[i + 1] = 0.0;
                coef = i;
                if (i < l2)
                {
                    for (int k = 1; k <= Nthts; k++)
                    {
                        rvele[i] = rvele[i] + (spbc - bernoulli[k]) * c[k, i] +
                                              (dfsbc[k] - rbc[k]) * (dvdzeta[k, i] - a[k, i]) +
                                              (vInterfaceLower[k] - vInterfaceUpper[k]) * (heta[k, i] - dudzeta[k, i]);
                    }
                }
                else
                {
                    double sum1 = 0.0;
                    double sum2 = 0.0;
                    for (int j = 2; j <= isub; j = j + 2)
                    {
                        sum1 = sum1 + eta[j - 1] + 4 * eta[j] + eta[j + 1];
                        sum2 = sum2 + zeta[j - 1] + 4 * zeta[j] + zeta[j + 1];
                    }
                    rvele[i] = sum1 * _dTheta / 3.0000;
                    rvele[i + 1] = sum2 * _dTheta / 3.0000;
                    break;
                }
            }
            _write.AppendLine();
            _write.Append(_msg96p1);
            _write.Append(rvele[coef]);
            _write.AppendLine();
            _write.Append(_msg96p2);
            double meanInterfaceDisplacement = rvele[coef + 1];

            _write.Append(meanInterfaceDisplacement);

            if (ifset == 1) return;

            // Height residual: the target H minus the current crest-to-trough difference.
            rvele[ll] = _ht - (eta[1] - eta[nthts]);
            toterr = Math.Abs(rvele[coef]) + Math.Abs(meanInterfaceDisplacement) + sum + sumDFSBC + sumRmsD + Math.Abs(rvele[ll]) + toterr;
            // The constraint rows need the negated offsets, so the correction drives the mean
            // surface and mean interface back to zero.
            rvele[coef] = -rvele[coef];
            rvele[coef + 1] = -meanInterfaceDisplacement;
            int ii = ll * ll;
            // SIMQ overwrites ter and replaces rvele with the solution.
            bool ier = SIMQ(ter, rvele, ll);

            _write.AppendLine();
            _write.Append(_msg1191);
            _write.Append(ki);
            if (!ier)
            {
               _write.AppendLine();
               _write.AppendLine(_msg87);
            }

            for (int k = 1; k <= l3; k++)
            {
                // Only unknowns 1..l3 are updated. Slots l2..ll hold multipliers and are
                // discarded.
                x[k] = x[k] + rvele[k] * damp; // Обновление стрима
            }
            for (int k = 1; k <= l3; k++)
            {
                _write.AppendLine();
                _write.Append("N=" + k.ToString() + ";\t");
                _write.Append(_msg91);
                _write.Append(x[k]);
            }
        }

        //Метод
        private bool SIMQ(double[] A, double[] B, int N)
        {
            // With tol at zero, only a column whose remaining entries are all exactly zero stops
            // the elimination.
            double tol = 0.0;
            // A is 1-based and column-major: element (row r, column c) is at (c−1)·N + r. ij steps
            // along the diagonal, starting at 1 on the first pass.
            int ij = -N;

            // Solution Part
            for (int j = 1; j <= N; j++)
            {
                int jp = j + 1;
                ij = ij + N + 1;
                double biga = 0.0;
                int it = ij - j;
                int imax = 0;

                // Partial pivoting picks the largest magnitude in column j from row j down. On
                // ties the first such row is kept.
                for (int i = j; i <= N; i++)
                {
                    int ij1 = it + i;
                    if (Math.Abs(biga) - Math.Abs(A[ij1]) < 0)
                    {
                        biga = A[ij1];
                        imax = i;
                    }
                }
                // Returns false with A and B partly reduced.
                if (Math.Abs(biga) - tol <= 0) return false;

                // Starting one column left of j, so the first step of the loop lands on column j.
                // The pivot row and row j are swapped across columns j..N and row j is scaled by
                // the pivot, giving a unit diagonal.
                int i1 = j + N * (j - 2);
                it = imax - j;

                for (int k = j; k <= N; k++)
                {
                    i1 = i1 + N;
                    int i2 = i1 + it;
                    double save = A[i1];
                    A[i1] = A[i2];
                    A[i2] = save;
                    A[i1] = A[i1] / biga;
                }
                double save1 = B[imax];
                B[imax] = B[j];
                B[j] = save1 / biga;
                if (j - N == 0)
                {
                    break;
                }

                // Eliminates column j from the rows below using A[k,ix] −= A[k,j]·A[j,ix], and
                // updates B the same way.
                int j1 = N * (j - 1);
                for (int k = jp; k <= N; k++)
                {
                    int ik = j1 + k;
                    it = j - k;
                    for (int ix = jp; ix <= N; ix++)
                    {
                        int ixk = N * (ix - 1) + k;
                        int ixj = ixk + it;
                        A[ixk] = A[ixk] - A[ik] * A[ixj];
                    }
                    B[k] = B[k] - B[j] * A[ik];
                }
            }

            // Back solution
            int nm = N - 1;
            // Back substitution on the unit upper triangle, from the last row upward. nk1 starts
            // at row N−j, column N and moves left one column per step.
            int nk = N * N;
            for (int j = 1; j <= nm; j++)
            {
                int nk1 = nk - j;
                int ji = N - j;
                int ki = N;
                for (int i = 1; i <= j; i++)
                {
                    B[ji] = B[ji] - A[nk1] * B[ki];
                    nk1 = nk1 - N;
                    ki = ki - 1;
                }
            }
            // On success B holds the solution vector in its original index order.
            return true;
        }

        //Метод
        private double SCALC(int K1)
        {
            // Slot j = _nn + 1 is the interface stream value, which fixes the interface shape,
            // while _x[2] fixes the surface.
            int j = _nn + 1;
            int ncalc = 20;

            // Iterating parameters
            if (K1 < 3)
            {
                // The first two outer iterations take a single pass, because _x is still far from
                // converged. Later iterations take 20 passes.
                ncalc = 1;
            }

            for (int i = 1; i <= ncalc; i++)
            {
                // Each pass applies the one-step surface solve twice for each boundary. The
                // agreement test compares the second result with the first, within 1 mm at every
                // phase; it only writes a log line and does not end the loop.
                double[] etc1 = SURFAS(_eta, _x[2], 1);
                _eta = SURFAS(etc1, _x[2], 1);
                double[] etc2 = SURFAS(_zeta, _x[j], 0);
                _zeta = SURFAS(etc2, _x[j], 0);
                bool ju = true;
                for (int k = 1; k <= Nthts; k++)
                {
                    if (Math.Abs(_eta[k] - etc1[k]) > 0.001)
                    {
                        ju = false;
                        break;
                    }

                }

                if (ju)
                {
                    _write.AppendLine();
                    _write.Append(" ALL ETAS AGREE TO WITHIN .001 M. IN ITERATIONS ");
                    _write.Append(i);
                }
            }

            // Example: eta₁ = 2.6 and eta₃₁ = −2.5 give 5.1. With H = 5 the error is 0.1.
            double es1 = _eta[1] - _eta[Nthts];
            double error = Math.Abs(es1 - _ht);
            _write.AppendLine();
            _write.Append(ncalc);
            _write.Append(" ITERATIONS ON ETA FAILED TO CONVERGE");
            _write.AppendLine();
            _write.Append(" WAVE HEIGHT AND ERROR:");
            _write.Append(es1);
            _write.Append("; ");
            _write.Append(error);
            _write.AppendLine();
            _write.Append(" THETAS AND CALCULATED ETAS AND ZETAS");
            for (int i = 1; i <= Nthts; i++)
            {
                _write.AppendLine();
                _write.Append(_theta[i]);
                _write.Append("; ");
                _write.Append(_eta[i]);
                _write.Append("; ");
                _write.Append(_zeta[i]);
            }
            return error;
        }

        //Метод
        private double[] SURFAS(double[] y1, double psiY, int iPos)
        {
            // Finds, for each phase, the elevation at which the stream function equals psiY. The
            // wave series is evaluated at the previous elevation, then the current part is
            // inverted exactly. iPos = 1 works on the surface relative to the mean surface; iPos =
            // 0 works on the interface as a displacement from depth −d.
            double y = 0.0;

            double rlwv = PI / _x[1];
            double rdwv = _x[1] / _t;
            double tbCon = 0.0;
            double isgn = 0.0;
            double z1star2 = 0.0;
            double[] eta = new double[y1.Length];

            // With upper-layer shear, the current's stream function is quadratic in y, so the
            // solve takes a square-root root. tbCon is the vertex of that quadratic and isgn picks
            // the root on the physical side.
            if (!SystemTypesExtensions.IsZero(_uu2, 1e-10))
            {
                tbCon = (_uu0 + _uu1 + _uu2 - rdwv) * _d / _uu2;
                isgn = 1.0;
                if (tbCon > 0.0) isgn = -1.0;
                z1star2 = tbCon * tbCon;
                // For the interface, shifting the vertex by −d makes the result a displacement
                // from −d, not a position from the surface.
                if (iPos == 0) tbCon = tbCon - _d;
            }

            for (int i = 1; i <= Nthts; i++)
            {
                double et1 = 0.0;
                y = y1[i];
                // The interface's previous displacement is converted to a coordinate measured from
                // the mean surface.
                if (iPos == 0) y = -_d + y1[i];
                bool badSummationTerm = false;
                for (int n = 3; n <= _nn; n = n + 2)
                {
                    int m = n - 1;
                    double rlmy = rlwv * m * y;
                    // Arguments of 15 or more abandon this phase. The entry is then left at 0.0 in
                    // the fresh array.
                    if (Math.Abs(rlmy) < 15)
                    {
                        et1 = et1 + (_x[n] * Math.Sinh(rlmy) + _x[n + 1] * Math.Cosh(rlmy)) * _xf1[i, n];
                    }
                    else
                    {
                        _write.AppendLine();
                        _write.Append(" SINH OR COSH ARG. TOO LARGE FOR TIME ");
                        _write.Append(i);
                        badSummationTerm = true;
                        break;
                    }
                }
                if (badSummationTerm)
                {
                    //skip
                }
                else if (!SystemTypesExtensions.IsZero(_uu2, 1e-10))
                {
                    // The quadratic root. A negative discriminant is logged and leaves the entry
                    // at 0.0.
                    et1 = z1star2 - 2.0 * _d * (psiY - et1) / _uu2;
                    if (et1 < 0.0)
                    {
                        _write.AppendLine();
                        _write.Append(" SUM IS LESS THAN 0.0 FOR I =");
                        _write.Append(i);
                    }
                    else eta[i] = -tbCon - Math.Sqrt(et1) * isgn;
                }
                else
                {
                    // Without upper shear the current is uniform, so the relation is linear. The
                    // divisor is the current relative to the celerity and is zero if they are
                    // equal. For the interface, _d is added back to turn the position into a
                    // displacement.
                    eta[i] = (et1 - psiY) / (_uu0 + _uu1 + _uu2 - rdwv);
                    if (iPos == 0)
                    {
                        _write.AppendLine();
                        _write.Append("  YI= ");
                        _write.Append(eta[i]);
                        eta[i] = eta[i] + _d;
                    }

                    _write.AppendLine();
                    _write.Append("  Y= ");
                    _write.Append(eta[i]);
                }
            }
            return eta;
        }

        //Метод
        private int FillX(int nn)
        {
            // Placeholder at 0, wave length from linear dispersion at 1, then zeros up to index
            // ll, so the list has ll + 1 entries (16 for order 3).
            _x = new List<double>();
            _x.Add(-1.0);
            _x.Add(WVLEN(_dpt, _t));
            double dpt2 = _x[1] / _t;
            //!
            int ll = nn + ((nn - 2) / 2) + 4;
            for (int j = 2; j <= ll; j++) 
            {
                _x.Add(0.0);
            }

            //!
            double rkwv = 2.0 * PI * _dpt / _x[1];
            // Linear first-harmonic seed for the upper-layer pair, using the celerity, the height
            // and the total depth. rkwv here is the dimensionless k·dpt.
            double temp1 = -dpt2 * _ht / (2.0 * Math.Sinh(2.0 * PI * (_dpt + _ht / 2.0) / _x[1]));
            _x[3] = temp1 * Math.Cosh(rkwv);
            _x[4] = temp1 * Math.Sinh(rkwv);

            int m = ll - 3;
            int k = nn + 1;
            // Seeds the interface stream value as −c·d, the value for uniform flow at celerity c
            // across the upper layer. Example: c = 12 m/s and d = 5 give −60.
            _x[k] = -dpt2 * _d;

            // The number of unknowns, 1..ll−3.
            return m;
        }

        //Метод
        private double WVLEN(double dpt, double d)
        {
            // The second parameter is the period here. xtmp = ω²·dpt/g is the deep-water value of
            // k·dpt from the dispersion relation ω² = g·k·tanh(k·dpt).
            double xtmp = ((6.2831853 / d) * (6.2831853 / d)) * dpt / _gravity;
            // When tanh(k·dpt) is close to 1, the deep-water length 2π·g/ω² = g·T²/2π is returned
            // directly.
            if (xtmp - 6.3 >= 0.0)
            {
                return 6.283185 * dpt / xtmp;
            }
            else
            {
                // Newton iteration on x = k·dpt for x·tanh x = xtmp, starting from the
                // shallow-water guess √xtmp. Example: dpt = 20, T = 10 gives xtmp ≈ 0.805,
                // converging near x ≈ 1.04 and L ≈ 121 m.
                double temp = Math.Sqrt(xtmp);
                bool convergence = true;
                do
                {
                    double sh = Math.Sinh(temp);
                    double ch = Math.Cosh(temp);
                    // The derivative of x·tanh x is tanh x + x/cosh²x, hence df.
                    double f = xtmp - temp * sh / ch;
                    double df = -temp / (ch * ch) - sh / ch;
                    double dl = -f / df;
                    // The loop continues while the relative step exceeds 1e-4, and the last step
                    // is not applied.
                    convergence = Math.Abs(dl / temp) - 0.0001 > 0.0;
                    if (convergence) temp = temp + dl;
                }
                while (convergence);
                return 6.283185 * dpt / temp;
            }
        }

        #endregion Расчет Стримфунции

        #endregion  Методы вычислений
    }
}
