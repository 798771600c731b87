/*
 * Declares a buoyancy profile identified by id and title. It holds a reference point, a gravity
 * center, gravity, pitch and roll angles, wave parameters, a model unit, a convergence value and
 * three axes.
 */
using DALTEDOR.Collections.Collections.Entity;

namespace ModelInterface
{
    public interface IBuoyancyProfile : IEntityIdTitle
    {     
        double ReferencePointX { get; set; }
        double ReferencePointY { get; set; }
        double ReferencePointZ{get; set; }
        /// <summary>
        /// Repeats the three scalar reference-point properties as an array; both forms are
        /// settable.
        /// </summary>
        double[] ReferencePoint { get; set; }
        double[] GravityCenter { get; set; }
        double Gravity { get; set; }
        double PitchAngle { get; set; }
        double RollAngle { get; set; }
        double WaveHeight { get; set; }
        double WaveLength { get; set; }
        double WaveAngle { get; set; }
        double WavePhase { get; set; }
        bool WaveInfluence { get; set; }
        EHydroLoadUnit ModelUnit { get; set; }
        double Convergence { get; set; }
        Axis Vertical { get; set; }
        Axis LengthAxis { get; set; }
        Axis WidthAxis { get; set; }
        
        bool AutomaticallyCalculateReferencePoint { get; set; }
        void CopyValues(IBuoyancyProfile source);
    }
}
