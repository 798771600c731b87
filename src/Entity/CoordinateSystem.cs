/*
 * Stores a coordinate system entity as an origin and three rotation angles in degrees, and turns
 * those angles into three unit axis vectors. The constructor and Edit fill the same fields, and
 * GetCoordinateSystemVectors reads only the angles, converting them to radians before handing them
 * to CoordinateSystemConverter. Dispose resets the identity fields but leaves the numeric values
 * in place.
 */
using Common;
using Common.Geometry;
using ModelInterface;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using SharedResources;
using System;

namespace Entity
{
    [Serializable]
    public class CoordinateSystem : EntityIdTitle, ICoordinateSystem
    {
        public override EntityType EntityType { get { return EntityType.CoordinateSystem; } }
        public override string EntityTypeDescription { get { return SharedResources.Properties.Resources.Csys; } }
        /// <summary>
        /// Kept as text; the constructor turns its int argument into a string, so type 2 is stored
        /// as "2".
        /// </summary>
        public string Type { get; set; }

        public double AngleX { get; set; }
        public double AngleY { get; set; }
        public double AngleZ { get; set; }

        public double[] Angles
        {
            // A new array is built on every read, so writing into it leaves AngleX, AngleY and
            // AngleZ unchanged.
            get { return new double[] { AngleX, AngleY, AngleZ }; }
        }

        public double OriginX { get; set; }
        public double OriginY { get; set; }
        public double OriginZ { get; set; }

        public double[] Origin
        {
            get { return new double[] { OriginX, OriginY, OriginZ }; }
        }

        /// <summary>
        /// Set by the constructor and copied by Edit.
        /// </summary>
        private int _defCSys;

        public Vector[] GetCoordinateSystemVectors()
        {
            // Angles are kept in degrees but the converter takes radians; for example 90 becomes
            // π/2, about 1.5708.
            double rx = this.AngleX * Math.PI / 180.0;
            double ry = this.AngleY * Math.PI / 180.0;
            double rz = this.AngleZ * Math.PI / 180.0;

            var result = CoordinateSystemConverter.RotateOriginalCsysByAngles(rx, ry, rz);

            var unitVectors = new Vector[3];
            // The converter result is read as result[row][column], and each axis vector comes from
            // one column read down rows 0 to 2.
            unitVectors[0] = new Vector(result[0][0], result[1][0], result[2][0], true);
            unitVectors[1] = new Vector(result[0][1], result[1][1], result[2][1], true);
            unitVectors[2] = new Vector(result[0][2], result[1][2], result[2][2], true);

            // Rounding to 6 places turns tiny residues such as cos(π/2), about 6.1e-17, into 0.
            unitVectors[0].RoundValues(6);
            unitVectors[1].RoundValues(6);
            unitVectors[2].RoundValues(6);

            return unitVectors;
        }
        public CoordinateSystem(int id, string title, double x = 0, double y = 0, double z = 0, double rx = 0, double ry = 0, double rz = 0, int type = 0, int defCSys = 0)
            : base(id, title)
        {
            this.Title = title;
            this.Type = type.ToString();
            this.OriginX = x;
            this.OriginY = y;
            this.OriginZ = z;
            this.AngleX = rx;
            this.AngleY = ry;
            this.AngleZ = rz;
            this._defCSys = defCSys;
        }
        public override void Edit(IEntityId newEntity)
        {
            // If newEntity is not a CoordinateSystem, nothing changes, not even the base fields.
            var newCsys = newEntity as CoordinateSystem;
            if (newCsys != null)
            {
                base.Edit(newEntity);
                this.Type = newCsys.Type;
                this.OriginX = newCsys.OriginX;
                this.OriginY = newCsys.OriginY;
                this.OriginZ = newCsys.OriginZ;
                this.AngleX = newCsys.AngleX;
                this.AngleY = newCsys.AngleY;
                this.AngleZ = newCsys.AngleZ;
                this._defCSys = newCsys._defCSys;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only the first call made with disposing true does anything, because _disposedValue
            // is set only inside that branch.
            if (!_disposedValue)
            {
                if (disposing)
                {
                    this.Id = -1;
                    this.Title = null;
                    this.Description = null;
                    _disposedValue = true;

                }
            }
        }
    }
}
