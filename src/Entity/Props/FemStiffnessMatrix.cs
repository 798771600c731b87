/*
 * Describes a stiffness-matrix property that stores its values in FemMatrixParameters rather than
 * Fields. Fields use a flat index: 0 is the matrix type, 1–21 walk the upper triangle row by row
 * (6, 5, 4, 3, 2, 1 entries) and 22 is the coordinate system. GetFieldName and GetFieldValue share
 * this mapping, so the two must change together.
 */
using System;
using CommonInterfaces;
using Entity.Settings;
using ModelInterface;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface.Property;
using DALTEDOR.Collections.Enums;

using SharedResources;

namespace Entity.Props
{
	public class FemStiffnessMatrix : FemProperty, IEditable
	{
		public override FemPropertyType Type => FemPropertyType.StiffenessMatrix;
		public override string EntityTypeDescription => SharedResources.Properties.Resources.Prop_StiffnessMatrix;

		public override int FieldCount => _parameters.Count;

		private FemMatrixParameters _parameters = new FemMatrixParameters {MatrixType = FemMatrixType.Stiffness};

		public FemStiffnessMatrix(int id, string title, FemMatrixParameters parameters, string description = "")
			: base(id, title, description)
		{
			_parameters = parameters;
		}

		public override string GetFieldName(int j)
		{
			var baseText = "Matrix";
			// Shifts the index so i = 0 is the first matrix term.
			var i = j - 1;
			if (i < 0) return "Matrix Type";
			// Each row runs from its diagonal to column 6. Row 1 uses i 0–5 for columns 1–6 and
			// row 2 uses i 6–10 for columns 2–6 (i − 4). For example, j = 16 gives i = 15 and
			// "Matrix [4,4]".
			if (0 <= i && i < 6) return $"{baseText} [1,{i + 1}]";
			if (6 <= i && i < 11) return $"{baseText} [2,{i - 4}]";
			if (11 <= i && i < 15) return $"{baseText} [3,{i - 8}]";
			if (15 <= i && i < 18) return $"{baseText} [4,{i - 11}]";
			if (18 <= i && i < 20) return $"{baseText} [5,{i - 13}]";
			if (20 <= i && i < 21) return $"{baseText} [6,{i - 14}]";
			// j = 22 is the last named field; any later index yields an empty string.
			if (21 <= i && i < 22) return $"Coordinate System";

			return "";
		}
		public override string GetFieldValue(int j)
		{
			var i = j - 1;
			if (i < 0) return _parameters.MatrixType.ToString();
			// Each row array starts at its diagonal, so i = 15 reads Row4[0], the value named
			// [4,4].
			if (0 <= i && i < 6) return CategorySettings.ConvertAndFixIfZero(_parameters.Row1[i]);
			if (6 <= i && i < 11) return CategorySettings.ConvertAndFixIfZero(_parameters.Row2[i - 6]);
			if (11 <= i && i < 15) return CategorySettings.ConvertAndFixIfZero(_parameters.Row3[i - 11]);
			if (15 <= i && i < 18) return CategorySettings.ConvertAndFixIfZero(_parameters.Row4[i - 15]);
			if (18 <= i && i < 20) return CategorySettings.ConvertAndFixIfZero(_parameters.Row5[i - 18]);
			if (20 <= i && i < 21) return CategorySettings.ConvertAndFixIfZero(_parameters.Row6[i - 20]);
			// The coordinate system is rendered with ToString, not through ConvertAndFixIfZero.
			if (21 <= i && i < 22) return _parameters.Csys.ToString();

			return "";
		}

		public override IEntityId Clone()
		{
			// Starts from default parameters and then copies this instance through Edit.
			var fem = new FemStiffnessMatrix(Id, Title, new FemMatrixParameters(), Description);
			fem.Edit(this);
			return fem;
		}

		void IEditable.Edit(IEditable source)
		{
			// A source of any other type becomes null, which Edit ignores.
			Edit(source as FemStiffnessMatrix);
		}

		public void Edit(FemStiffnessMatrix source)
		{
			if (source != null)
			{
				base.Edit(source);
				// Takes the result of the source parameters' Clone; a null source parameter object
				// leaves this field null.
				_parameters = source._parameters?.Clone();
			}
		}
	}
}
