/*
 * Describes a matrix property whose values sit in a FemMatrixParameters object. They form the
 * upper triangle of a 6 by 6 matrix, stored as six rows of shrinking length, plus a
 * coordinate-system id. GetFieldName and GetFieldValue share one flat index: 0 to 20 walk the
 * triangle row by row, and 21 is the coordinate system. Clone and Edit give each instance its own
 * copy of the rows.
 */
using System;
using CommonInterfaces;
using Entity.Settings;
using ModelInterface;
using ModelInterface.Property;
using DALTEDOR.Collections.Enums;
using SharedResources.Properties;
using DALTEDOR.Collections.Collections.Entity;


namespace Entity.Props
{
    public class FemMassMatrix : FemProperty, IEditable, ICloneable
    {
        /// <summary>
        /// The constructor replaces this with the caller's object, and Edit replaces it with a copy
        /// of another matrix's parameters.
        /// </summary>
        private FemMatrixParameters _parameters = new FemMatrixParameters();

        public FemMassMatrix(int id, string title, FemMatrixParameters parameters, string description = "") : base(
            id, title, description)
        {
            // Stores the reference, so later writes into the caller's row arrays change this
            // property's values.
            _parameters = parameters;
        }

        public override FemPropertyType Type => FemPropertyType.MassMatrix;

        public override string EntityTypeDescription => Resources.Prop_MassMatrix;

        /// <summary>
        /// Rows start at flat indexes 0, 6, 11, 15, 18 and 20. Subtracting the row start and adding
        /// the row number gives the column, so i = 12 yields [3,4] and i = 20 yields [6,6]. Index
        /// 21 names the coordinate system, and higher indexes give an empty string.
        /// </summary>
        public override string GetFieldName(int i)
        {
            var name = "Matrix";
            if (i < 6)
            {
                return $"{name} [1,{i + 1}]";
            }
            if (i >= 6 && i < 11)
            {
                return $"{name} [2,{i - 4}]";
            }
            if (i >= 11 && i < 15)
            {
                return $"{name} [3,{i - 8}]";
            }
            if (i >= 15 && i < 18)
            {
                return $"{name} [4,{i - 11}]";
            }
            if (i >= 18 && i < 20)
            {
                return $"{name} [5,{i - 13}]";
            }
            if (i >= 20 && i < 21)
            {
                return $"{name} [6,{i - 14}]";
            }
            if (i >= 21 && i < 22)
            {
                return $"Coordinate System";
            }

            return "";
        }

        /// <summary>
        /// 22 for a mass matrix and 23 for the other types, read from the parameters on each
        /// access.
        /// </summary>
        public override int FieldCount => _parameters.Count;

        public override string GetFieldValue(int i)
        {

            // Uses the same row starts as GetFieldName and subtracts them to index the row array,
            // so i = 12 reads Row3[1].
            if (i < 6)
            {
                return CategorySettings.ConvertAndFixIfZero(_parameters.Row1[i], ResultGroup.None, false);
            }
            if (i >= 6 && i < 11)
            {
                return CategorySettings.ConvertAndFixIfZero(_parameters.Row2[i - 6], ResultGroup.None, false);
            }
            if (i >= 11 && i < 15)
            {
                return CategorySettings.ConvertAndFixIfZero(_parameters.Row3[i - 11], ResultGroup.None, false);
            }
            if (i >= 15 && i < 18)
            {
                return CategorySettings.ConvertAndFixIfZero(_parameters.Row4[i - 15], ResultGroup.None, false);
            }
            if (i >= 18 && i < 20)
            {
                return CategorySettings.ConvertAndFixIfZero(_parameters.Row5[i - 18], ResultGroup.None, false);
            }
            if (i >= 20 && i < 21)
            {
                return CategorySettings.ConvertAndFixIfZero(_parameters.Row6[i - 20], ResultGroup.None, false);
            }
            if (i >= 21 && i < 22)
            {
                // The coordinate system is an integer id shown as plain text; every other value is
                // a double formatted with no result group.
                return _parameters.Csys.ToString();
            }

            return "";
        }

        public override IEntityId Clone()
        {
            var newFMassMatrix = new FemMassMatrix(Id, Title, new FemMatrixParameters(), Description);
            newFMassMatrix.Edit(this);
            return newFMassMatrix;
        }


        void IEditable.Edit(IEditable source)
        {
            Edit(source as FemMassMatrix);
        }

        public void Edit(FemMassMatrix source)
        {
            if (source == null) return;
            base.Edit(source);

            // Copies the row values, so the two matrices do not share arrays. A null parameter
            // object on the source stays null.
            this._parameters = source._parameters?.Clone();
        }
    }

    public class FemMatrixParameters
    {
        /// <summary>
        /// Lengths from 6 down to 1 hold 21 values, one for each entry on or above the diagonal.
        /// </summary>
        private readonly double[] _row1 = new double[6];
        private readonly double[] _row2 = new double[5];
        private readonly double[] _row3 = new double[4];
        private readonly double[] _row4 = new double[3];
        private readonly double[] _row5 = new double[2];
        private readonly double[] _row6 = new double[1];

        /// <summary>
        /// Returns the arrays themselves, so callers fill the matrix by writing into them.
        /// </summary>
        public double[] Row1 => _row1;
        public double[] Row2 => _row2;
        public double[] Row3 => _row3;
        public double[] Row4 => _row4;
        public double[] Row5 => _row5;
        public double[] Row6 => _row6;

        public FemMatrixType MatrixType { get; set; }
        public int Csys { get; set; }

        public int Count => MatrixType == FemMatrixType.Mass ? 22 : 23;

        /// <summary>
        /// Code 4 gives Damping and 5 gives Stiffness; any other value gives Mass.
        /// </summary>
        public static FemMatrixType GetMatrixTypeFromFemap(int value)
        {
            if (value == 4) return FemMatrixType.Damping;
            if (value == 5) return FemMatrixType.Stiffness;
            return FemMatrixType.Mass;
        }

        public FemMatrixParameters Clone()
        {
            var newMatrixParameters = new FemMatrixParameters
            {
                MatrixType = MatrixType,
                Csys = Csys
            };
            // The row fields are readonly and already allocated in the new object, so values are
            // copied element by element rather than by assigning arrays.
            for (int i = 0; i < Row1.Length; i++)
            {
                newMatrixParameters.Row1[i] = Row1[i];
            }

            for (int i = 0; i < Row2.Length; i++)
            {
                newMatrixParameters.Row2[i] = Row2[i];
            }

            for (int i = 0; i < Row3.Length; i++)
            {
                newMatrixParameters.Row3[i] = Row3[i];
            }

            for (int i = 0; i < Row4.Length; i++)
            {
                newMatrixParameters.Row4[i] = Row4[i];
            }

            for (int i = 0; i < Row5.Length; i++)
            {
                newMatrixParameters.Row5[i] = Row5[i];
            }

            for (int i = 0; i < Row6.Length; i++)
            {
                newMatrixParameters.Row6[i] = Row6[i];
            }

            return newMatrixParameters;
        }
    }
}
