/*
 * Represents a material as seven numbers in a fixed array, with each named property acting as a
 * view onto one slot chosen by MaterialPropertyType. The constructors, Update, UpdateFatigueProps
 * and Edit all write into that same array in place, and Clone builds a new material and then runs
 * Edit on it. Content equality compares the whole array element by element.
 */
using Common;
using CommonInterfaces;
using ModelInterface;
using ModelInterface.Entity_Comparer;
using ModelInterface.Material;
using ModelInterface.Node;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using SharedResources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Entity
{
    [Serializable]
    public class Material : EntityIdTitle, IMaterial
    {
        private const int FemPropertyCount = 5;

        /// <summary>
        /// These come from shared EntityContant tables and are the same for every material.
        /// </summary>
        public string[] PropertyNames => EntityContant.MaterialPropertyNames;
        public int Color { get; set; }
        public ResultGroup[] PropertyGroups => EntityContant.MaterialPropertyGroups;
        public PhysicalQuantity[] PropertyQuantities => EntityContant.MaterialPropertyUnitTypes;
        public override EntityType EntityType { get { return EntityType.Material; } }
        public override string EntityTypeDescription { get { return SharedResources.Properties.Resources.Material; } }
        public bool IsEditable { get; set; }

        public double YoungModulus
        {
            // Each named property reads and writes the slot whose index is the enum's integer
            // value, so the enum order must match the array layout.
            get { return Properties[(int)ModelInterface.MaterialPropertyType.YoungModulus]; }
            set { Properties[(int)ModelInterface.MaterialPropertyType.YoungModulus] = value; }
        }


        public double ShearModulus
        {
            get { return Properties[(int)ModelInterface.MaterialPropertyType.ShearModulus]; }
            set { Properties[(int)ModelInterface.MaterialPropertyType.ShearModulus] = value; }
        }

        public double PoissonRatio
        {
            get { return Properties[(int)ModelInterface.MaterialPropertyType.PoissonRatio]; }
            set { Properties[(int)ModelInterface.MaterialPropertyType.PoissonRatio] = value; }
        }

        public double Shear
        {
            get { return Properties[(int)ModelInterface.MaterialPropertyType.Shear]; }
            set { Properties[(int)ModelInterface.MaterialPropertyType.Shear] = value; }
        }

        public double MassDensity
        {
            get { return Properties[(int)ModelInterface.MaterialPropertyType.MassDensity]; }
            set { Properties[(int)ModelInterface.MaterialPropertyType.MassDensity] = value; }
        }

        public double TensileStrength
        {
            get { return Properties[(int)ModelInterface.MaterialPropertyType.TensileStrength]; }
            set { Properties[(int)ModelInterface.MaterialPropertyType.TensileStrength] = value; }
        }
        /// <summary>
        /// Throws IndexOutOfRangeException for an enum value of 7 or more.
        /// </summary>
        public double GetPropertyValueByType(MaterialPropertyType type)
        {
            return Properties[(int)type];
        }
        public void SetPropertyValueByType(MaterialPropertyType type, double value)
        {
            Properties[(int)type] = value;
        }

        public double YieldStress
        {
            get { return Properties[(int)ModelInterface.MaterialPropertyType.YieldStress]; }
            set { Properties[(int)ModelInterface.MaterialPropertyType.YieldStress] = value; }
        }

        public double AllowbaleStaticStress66Percents()
        {
            // Takes the smaller of the yield stress and two thirds of the tensile strength. With
            // yield 250 and tensile 400, the limit is min(250, 266.67) = 250.
            return Math.Min(this.YieldStress, this.TensileStrength * 2d / 3d);
        }

        /// <summary>
        /// Get-only, so the array reference never changes; every update overwrites its seven slots
        /// in place.
        /// </summary>
        public double[] Properties { get; } = new double[7];

        public Material(int id, string title, double[] props)
            : base(id)
        {
            Title = title;
            IsEditable = true;
            // If props has more than seven entries, the first seven are copied and the exception
            // is swallowed. A null props is also swallowed and leaves all zeros, and a shorter
            // array leaves the remaining slots at 0.
            try
            {
                for (int i = 0; i < props.Length; i++)
                {
                    Properties[i] = props[i];
                }
            }
            catch (Exception)
            {
            }
        }



        /// <summary>
        /// All other slots stay 0.
        /// </summary>
        public Material(int id, string title, double youngModulus, double density, double poissonRatio)
            : base(id)
        {
            Title = title;
            IsEditable = true;
            Properties[(int)ModelInterface.MaterialPropertyType.YoungModulus] = youngModulus;
            Properties[(int)ModelInterface.MaterialPropertyType.MassDensity] = density;
            Properties[(int)ModelInterface.MaterialPropertyType.PoissonRatio] = poissonRatio;
        }

        public bool Update(double[] props)
        {
            try
            {
                // The length must be exactly 7, or the method returns false and changes nothing; a
                // null array is caught and also gives false.
                if (props.Length != Properties.Length) return false;
                for (int i = 0; i < props.Length; i++)
                    Properties[i] = props[i];
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void UpdateFatigueProps(double yieldStress, double tensileStrength)
        {
            // Writes raw slots 6 and 5 instead of going through the enum, so these slots hold
            // yield stress and tensile strength only if MaterialPropertyType puts them there.
            this.Properties[6] = yieldStress;
            this.Properties[5] = tensileStrength;
        }

        public bool IsContentEqual(IMaterial obj)
        {
            var subject = obj as IMaterial;
            // A null obj throws here.
            return subject.Properties.SequenceEqual(Properties);
        }



        public List<int> GetElementsIdsFromModel(IModel model)
        {
            // The lookup is done by the model, keyed on this material's Id.
            return model.GetElementsByMaterial(Id);
        }

        public override IEntityId Clone()
        {
            // The constructor copies the property values, and Edit then also copies IsEditable and
            // Color.
            var item = new Material(Id, Title, Properties);
            item.Edit(this);
            return item;
        }
        object System.ICloneable.Clone()
        {
            return this.Clone();
        }
        public void Edit(IEditable source)
        {
            // A source that is not a Material becomes null, and Edit then does nothing.
            this.Edit(source as Material);
        }

        public void Edit(Material source)
        {
            if (source != null)
            {
                Title = source.Title;
                Id = source.Id;
                IsEditable = source.IsEditable;
                // Both arrays have length 7, so Update always copies here.
                Update(source.Properties);
                Color = source.Color;
            }
        }



    }
}
