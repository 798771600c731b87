/*
 * Holds one element's pressure values and two three-entry Cog arrays, a current one and a starting
 * one, and can make a copy that shares no array with the original.
 */
using System;

namespace DALTEDOR.Model.FemLoads
{
    public class ElementPressure : ICloneable
    {
        public double Pressure;
        
        public double AccelerationPressure;

        public double[] Cog = new double[3];

        public double[] StartCog = new double[3];

        public int Side;

        /// <summary>
        /// Writes each entry of cg into both Cog and StartCog. A cg longer than three entries
        /// throws IndexOutOfRangeException, and a shorter one leaves the remaining entries
        /// unchanged.
        /// </summary>
        public void SetParameters(double[] cg)
        {
            for (int i = 0; i < cg.Length; i++)
            {
                Cog[i] = cg[i];

                StartCog[i] = cg[i];
            }

        }
        public object Clone()

        {

            ElementPressure clone = new ElementPressure { Pressure = Pressure, AccelerationPressure = AccelerationPressure };
            // The arrays are copied entry by entry so that changing the clone's Cog or StartCog
            // leaves this instance's arrays as they were.
            for (int indexI = 0; indexI <= 2; indexI++)
            {
                clone.Cog[indexI] = Cog[indexI];

                clone.StartCog[indexI] = StartCog[indexI];

                clone.Side = Side;
            }

            return clone;

        }
    }
}
