/*
 * Runs the wave-and-current solver on one sea state, built by Sea, and varies it. The checks cover
 * the computed wave length against linear deep-water theory, the depth grid, refusal of a breaking
 * wave, and input validation messages. Run returns false on refusal and writes the reason to Log.
 */
using System;
using System.Linq;
using DALTEDOR.Model.FemLoads;
using Xunit;

namespace DALTEDOR.Tests
{
    public class WavesAndCurrentTests
    {
        /// <summary>
        /// Depth 200 is larger than the wave length of about 156, so the sea counts as deep water.
        /// </summary>
        private static WavesAndCurrentInputData Sea(double height) => new WavesAndCurrentInputData
        {
            Density = 1025, Gravity = 9.81, WaveHeight = height, Period = 10, WaterDepth = 200, InterfaceDepth = 1,
            SurfaceVelocity = 0.001, InterfaceVelocity = 0.001, BottomVelocity = 0.001,
            TheoryOrder = 5, NoOfIterations = 30, NumberOfDivisions = 80
        };

        [Fact]
        public void DeepWaterWaveHasTheDispersionLength()
        {
            var wave = new WavesAndCurrent(Sea(2));
            Assert.True(wave.Run());
            // Linear deep-water length g·T²/(2π) = 9.81·100/6.283 ≈ 156.1; the 1% band leaves room
            // for the finite-height correction.
            var linear = 9.81 * 10 * 10 / (2 * Math.PI);
            Assert.InRange(wave.WaveLength, linear * 0.99, linear * 1.01);
            Assert.Equal(wave.WaveZ.Length, wave.WaveVelocityU.Length);
            Assert.NotEmpty(wave.WavePressure);
        }

        [Fact]
        public void FineDepthGridIsComputedToTheSurface()
        {
            // 150 divisions give more samples per column than the 101 profile slots.
            var data = Sea(2);
            // Raising the division count to 150 checks that the arrays stay the same length when
            // samples outnumber slots.
            data.NumberOfDivisions = 150;
            var wave = new WavesAndCurrent(data);
            Assert.True(wave.Run());
            Assert.Equal(wave.WaveZ.Length, wave.WaveVelocityU.Length);
            // Heights above the water depth of 200 show that the grid reaches past the still-water
            // level.
            Assert.True(wave.WaveZ.Max() > 200);
        }

        [Fact]
        public void BreakingWaveIsRefused()
        {
            var data = Sea(90);
            var err = "";
            // A height of 90 passes the input checks; only Run rejects it as breaking.
            Assert.True(data.IsInputCorrect(ref err));
            var wave = new WavesAndCurrent(data);
            Assert.False(wave.Run());
            Assert.Contains("EXCEEDS BREAKING WAVE HEIGHT", wave.Log);
            // After the refusal, WaveLength is left as NaN instead of a number.
            Assert.True(double.IsNaN(wave.WaveLength));
        }

        [Fact]
        public void InputChecksNameTheFirstProblem()
        {
            var err = "";
            var data = Sea(2);
            // All three current velocities at zero are rejected, and the message names velocity.
            data.SurfaceVelocity = data.InterfaceVelocity = data.BottomVelocity = 0;
            Assert.False(data.IsInputCorrect(ref err));
            Assert.Contains("velocity", err);
            data = Sea(2);
            // A depth of 1.5 breaks a consistency condition, which is reported with its own
            // message prefix.
            data.WaterDepth = 1.5;
            Assert.False(data.IsInputCorrect(ref err));
            Assert.StartsWith("Condition is not satisfied", err);
        }
    }
}
