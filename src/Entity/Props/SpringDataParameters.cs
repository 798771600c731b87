/*
 * Holds the settings of a spring or damper property: stiffness, damping, type and direction, plus
 * two fixed-size numeric arrays, a location value and a coordinate system number. The arrays are
 * created once and exposed without setters, so callers write into their cells. Clone copies every
 * cell into the new instance's own arrays.
 */
namespace Entity.Props
{
    using System;
    using ModelInterface.Property;

    public class SpringDataParameters
    {
        public double Stiffness { get; set; }
        public double Damping { get; set; }
        public SpringDamperType Type { get; set; }
        public SpringDamperDirection Direction { get; set; }

        private readonly double[,] _cBashDofs = new double[6,3];
        public double[,] CBashDofs
        {
            get
            {
                return _cBashDofs;
            }
        }

        public double CBushSpringDampLoc { get; set; }
        public int CBushOrientactionCsys { get; set; }

        private readonly double[,] _cBashStressStrainRecovery = new double[2, 2];
        public double[,] CBashStressStrainRecovery
        {
            get
            {
                return _cBashStressStrainRecovery;
            }
        }

        /// <summary>
        /// Gives 4 when the type is Other and 24 for any other type.
        /// </summary>
        public int Count
        {
            get
            {
                return (Type == SpringDamperType.Other) ? 4 : 24;
            }
        }

        /// <summary>
        /// The array fields are readonly, so the clone's arrays cannot be swapped in. The loops
        /// copy all 18 and 4 cells instead, leaving the clone sharing no array with the original.
        /// </summary>
        public SpringDataParameters Clone()
        {
            var newProp = new SpringDataParameters
            {
                Stiffness = Stiffness,
                Damping = Damping,
                Type = Type,
                Direction = Direction,
                CBushSpringDampLoc = CBushSpringDampLoc,
                CBushOrientactionCsys = CBushOrientactionCsys
            };

            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    newProp.CBashDofs[i, j] = CBashDofs[i, j];
                }
            }

            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    newProp.CBashStressStrainRecovery[i, j] = CBashStressStrainRecovery[i, j];
                }
            }

            return newProp;
        }
    }
}
