/*
 * Describes a spring or damper property whose values live in a SpringDataParameters object instead
 * of Fields, so FieldCount, GetFieldName and GetFieldValue all read from it. The parameter Type
 * selects the layout. It is either a four-entry layout or a CBUSH layout with stiffness, damping
 * and structural damping for six DOFs, followed by recovery coefficients, a location and an
 * orientation system. Numbers are turned into text through CategorySettings.ConvertAndFixIfZero.
 * Edit copies the base state and takes the Clone of the source parameters.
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
	public class FemSpringDamper : FemProperty, IEditable
	{
		/// <summary>
		/// Sole store of this property's values; Edit replaces it with the result of the source's
		/// Clone.
		/// </summary>
		private SpringDataParameters _parameters;

		public override EntityType EntityType => EntityType.SpringDamper;

		public override FemPropertyType Type => FemPropertyType.SpringDamper;

		public override string EntityTypeDescription => SharedResources.Properties.Resources.Prop_SpringDamper;

		/// <summary>
		/// Taken from the parameters, not from Fields.
		/// </summary>
		public override int FieldCount => _parameters.Count;
		private static readonly string[] SpringDamperValueNames = { SharedResources.Properties.Resources.Report_Type, "Axial/Torsional", "Stiffness", "Damping" };
		
		private static readonly string[] SpringDamperCbushValueNames = {
			SharedResources.Properties.Resources.Report_Type,
			"DOF 1 Stiffness", "DOF 1 Damping", "DOF 1 Structural Damping",
			"DOF 2 Stiffness", "DOF 2 Damping", "DOF 2 Structural Damping",
			"DOF 3 Stiffness", "DOF 3 Damping", "DOF 3 Structural Damping",
			"DOF 4 Stiffness", "DOF 4 Damping", "DOF 4 Structural Damping",
			"DOF 5 Stiffness", "DOF 5 Damping", "DOF 5 Structural Damping",
			"DOF 6 Stiffness", "DOF 6 Damping", "DOF 6 Structural Damping",
			"Stress Recovery Coef Trans", "Strain Recovery Coef Trans",
			"Stress Recovery Coef Rot", "Strain Recovery Coef Rot",
			"Spring/Damp Loc", "Orientation CSys"
		};
		
		public override string GetFieldName(int index)
		{
			// Any Type other than Cbush or Other throws ArgumentOutOfRangeException.
			switch (_parameters.Type)
			{
				case SpringDamperType.Cbush:
					return index < SpringDamperCbushValueNames.Length ? SpringDamperCbushValueNames[index] : "";
				case SpringDamperType.Other:
					return index < SpringDamperValueNames.Length ? SpringDamperValueNames[index] : "";
				default: throw new ArgumentOutOfRangeException();
			}
		}

		public override string GetFieldValue(int i)
		{
			// Index 0 is a type label and indices 1–3 depend on Type. Indices 4–18 walk CBashDofs
			// rows 1–5, with column 0 stiffness, 1 damping and 2 structural damping; for example,
			// index 10 reads CBashDofs[3,0], named "DOF 4 Stiffness". Indices 19–22 are recovery
			// coefficients, 23 is the location and 24 is the coordinate system.
			switch (i)
			{
				case 0: return _parameters.Type == SpringDamperType.Cbush ? "CBUSH" : "NASTRAN CROD/CVISC";
				case 1:
					if (_parameters.Type == SpringDamperType.Cbush) return CategorySettings.ConvertAndFixIfZero(_parameters.CBashDofs[0, 0]);
					// For a non-CBUSH type, indices 1–3 give direction, stiffness and damping
					// instead of DOF 1 values.
					return _parameters.Direction == SpringDamperDirection.Axial ? "Axial" : "Torsional";
				case 2:
					if (_parameters.Type == SpringDamperType.Cbush) return CategorySettings.ConvertAndFixIfZero(_parameters.CBashDofs[0, 1]);
					return CategorySettings.ConvertAndFixIfZero(_parameters.Stiffness);
				case 3:
					if (_parameters.Type == SpringDamperType.Cbush) return CategorySettings.ConvertAndFixIfZero(_parameters.CBashDofs[0, 2]);
					return CategorySettings.ConvertAndFixIfZero(_parameters.Damping);
				// From index 4 on, the CBUSH arrays are read whatever the Type is; the name table
				// for Other ends at index 3.
				case 4: return CategorySettings.ConvertAndFixIfZero(_parameters.CBashDofs[1, 0]);
				case 5: return CategorySettings.ConvertAndFixIfZero(_parameters.CBashDofs[1, 1]);
				case 6: return CategorySettings.ConvertAndFixIfZero(_parameters.CBashDofs[1, 2]);
				case 7: return CategorySettings.ConvertAndFixIfZero(_parameters.CBashDofs[2, 0]);
				case 8: return CategorySettings.ConvertAndFixIfZero(_parameters.CBashDofs[2, 1]);
				case 9: return CategorySettings.ConvertAndFixIfZero(_parameters.CBashDofs[2, 2]);
				case 10: return CategorySettings.ConvertAndFixIfZero(_parameters.CBashDofs[3, 0]);
				case 11: return CategorySettings.ConvertAndFixIfZero(_parameters.CBashDofs[3, 1]);
				case 12: return CategorySettings.ConvertAndFixIfZero(_parameters.CBashDofs[3, 2]);
				case 13: return CategorySettings.ConvertAndFixIfZero(_parameters.CBashDofs[4, 0]);
				case 14: return CategorySettings.ConvertAndFixIfZero(_parameters.CBashDofs[4, 1]);
				case 15: return CategorySettings.ConvertAndFixIfZero(_parameters.CBashDofs[4, 2]);
				case 16: return CategorySettings.ConvertAndFixIfZero(_parameters.CBashDofs[5, 0]);
				case 17: return CategorySettings.ConvertAndFixIfZero(_parameters.CBashDofs[5, 1]);
				case 18: return CategorySettings.ConvertAndFixIfZero(_parameters.CBashDofs[5, 2]);
				case 19: return CategorySettings.ConvertAndFixIfZero(_parameters.CBashStressStrainRecovery[0, 0]);
				case 20: return CategorySettings.ConvertAndFixIfZero(_parameters.CBashStressStrainRecovery[0, 1]);
				case 21: return CategorySettings.ConvertAndFixIfZero(_parameters.CBashStressStrainRecovery[1, 0]);
				case 22: return CategorySettings.ConvertAndFixIfZero(_parameters.CBashStressStrainRecovery[1, 1]);
				case 23: return CategorySettings.ConvertAndFixIfZero(_parameters.CBushSpringDampLoc);
				case 24: return _parameters.CBushOrientactionCsys.ToString();
				// Any index past 24 yields an empty string.
				default:
					return "";
			}
		}
		

		public override PropertyDimension Dimension => PropertyDimension.OneD;

		public FemSpringDamper(int id, string title, SpringDataParameters parameters, string description = "")
			: base(id, title, description)
		{
			_parameters = parameters;
		}

		public override IEntityId Clone()
		{
			// Starts from default parameters and then copies this instance through Edit.
			var fem = new FemSpringDamper(Id, Title, new SpringDataParameters(), Description);
			fem.Edit(this);
			return fem;
		}

		void IEditable.Edit(IEditable source)
		{
			// A source of any other type becomes null, which Edit ignores.
			Edit(source as FemSpringDamper);
		}

		public void Edit(FemSpringDamper source)
		{
			if (source != null)
			{
				base.Edit(source);
				// A null source parameter object leaves this field null.
				_parameters = source._parameters?.Clone();
			}
		}
	}
}
