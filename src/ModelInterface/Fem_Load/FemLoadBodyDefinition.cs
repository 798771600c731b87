/*
 * Holds whole-model body loads (linear acceleration, rotational acceleration, rotational velocity
 * and temperature), each with an on/off flag, and builds a FemLoadDefinition for each enabled one
 * on demand. The definition properties read the current flags, arrays and Csys at the moment they
 * are accessed. Csys therefore has to be assigned before they are read if a coordinate system is
 * wanted. Edit copies another instance's settings into this one in place.
 */
using ModelInterface.Constraint;
using DALTEDOR.Collections.Collections.Entity;
using SharedResources.Properties;

namespace ModelInterface.Fem_Load
{
    public class FemLoadBodyDefinition : EntityIdTitle
    {
        /// <summary>
        /// The arrays are stored as references, not copied, so later writes through the caller's
        /// arrays or through SetXValue and its siblings show up here. Csys is left unset.
        /// </summary>
        public FemLoadBodyDefinition(double[] acceleration, double[] velocity, double[] centerOfRotations, double[] rotation, bool accelerationOn, bool velocityOn, bool tempOn, double temp)
        {
            AccelerationOn = accelerationOn;
            VelocityOn = velocityOn;
            CenterOfRotations = centerOfRotations;
            AccelerationValue = acceleration;
            VelocityValue = velocity;
            RotationValue = rotation;
            TempOn = tempOn;
            TempValue = temp;
        }

        public bool AccelerationOn { get; set; }
        public bool VelocityOn { get; set; }

        public bool TempOn { get; set; }

        public double[] AccelerationValue { get; set; }
        public double[] VelocityValue { get; set; }
        public double[] CenterOfRotations { get; set; }
        public double[] RotationValue { get; set; }

        public double TempValue { get; set; }

        public ICoordinateSystem Csys { get; set; }

        /// <summary>
        /// Each access builds a new FemLoadDefinition with ID 0, phase 0, full-model scope and an
        /// empty ID list, or returns null when the flag is off.
        /// </summary>
        public FemLoadDefinition AccelerationDefinition => AccelerationOn
            ? new FemLoadDefinition(0, Resources.Femap_Acceleration, AccelerationValue, 0, FemLoadType.BodyAcceleration,
                FemLoadEntityType.FullModel, new System.Collections.Generic.List<int>(), Csys)
            : null;

        /// <summary>
        /// This is gated by AccelerationOn, so it appears and disappears together with the linear
        /// acceleration definition.
        /// </summary>
        public FemLoadDefinition RotationalAccelerationDefinition => AccelerationOn
            ? new FemLoadDefinition(0, Resources.Femap_RotationalAcceleration, RotationValue, 0,
                FemLoadType.BodyRotatioAcceleration, FemLoadEntityType.FullModel,
                new System.Collections.Generic.List<int>(), Csys)
            : null;

        public FemLoadDefinition RotationalVelocityDefinition => VelocityOn
            ? new FemLoadDefinition(0, Resources.Femap_RotationalVelocity, VelocityValue, 0,
                FemLoadType.BodyRotationVelocity, FemLoadEntityType.FullModel, new System.Collections.Generic.List<int>(),
                Csys)
            : null;

        /// <summary>
        /// The scalar temperature goes into the first slot of a three-element array, so a TempValue
        /// of 20 gives {20, 0, 0}.
        /// </summary>
        public FemLoadDefinition TemperatureDefinition => TempOn
            ? new FemLoadDefinition(0, Resources.Femap_Temperature,
                new double[] {TempValue, 0, 0}, 0, FemLoadType.BodyTemperature, FemLoadEntityType.FullModel,
                new System.Collections.Generic.List<int>(), Csys)
            : null;


        /// <summary>
        /// Writes into whichever array is passed, typically one of this object's value arrays. The
        /// array needs at least one element (two for Y, three for Z), or an
        /// IndexOutOfRangeException follows.
        /// </summary>
        public void SetXValue(double x, double[] destination)
        {
            destination[0] = x;
        }

        public void SetYValue(double y, double[] destination)
        {
            destination[1] = y;
        }

        public void SetZValue(double z, double[] destination)
        {
            destination[2] = z;
        }

        /// <summary>
        /// Copies values element by element into the existing arrays, so other holders of those
        /// arrays see the change. Both sides need arrays of length three. TempOn and TempValue are
        /// copied as well.
        /// </summary>
        public override void Edit(IEntityId newEntity)
        {
            base.Edit(newEntity);
            // Any other entity type gets only the base edit.
            if (newEntity is FemLoadBodyDefinition newDefinition)
            {
                AccelerationValue[0] = newDefinition.AccelerationValue[0];
                AccelerationValue[1] = newDefinition.AccelerationValue[1];
                AccelerationValue[2] = newDefinition.AccelerationValue[2];
                RotationValue[0] = newDefinition.RotationValue[0];
                RotationValue[1] = newDefinition.RotationValue[1];
                RotationValue[2] = newDefinition.RotationValue[2];
                VelocityValue[0] = newDefinition.VelocityValue[0];
                VelocityValue[1] = newDefinition.VelocityValue[1];
                VelocityValue[2] = newDefinition.VelocityValue[2];
                CenterOfRotations[0] = newDefinition.CenterOfRotations[0];
                CenterOfRotations[1] = newDefinition.CenterOfRotations[1];
                CenterOfRotations[2] = newDefinition.CenterOfRotations[2];
                VelocityOn = newDefinition.VelocityOn;
                AccelerationOn = newDefinition.AccelerationOn;
                TempOn = newDefinition.TempOn;
                TempValue = newDefinition.TempValue;
                // Csys is shared by reference with the source, not copied.
                Csys = newDefinition.Csys;
            }
        }
    }
}
