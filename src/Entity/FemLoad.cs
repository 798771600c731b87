/*
 * Base entity for FEM loads: it holds a direction vector, a load set id, a coordinate system id
 * and a collection of load definitions. Most virtual members are defaults that return true, 0,
 * null or None for subclasses to override. Type drives Editable, so a subclass's reported type
 * decides whether it can be edited. Clone and Edit copy the direction by value into the target's
 * own vector.
 */
using CommonInterfaces;
using ModelInterface.Entity_Comparer;
using ModelInterface.Fem_Load;
using ModelInterface.Unit_System;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Enums;
using DALTEDOR.Model;
using SharedResources;
using System;
using System.IO;
using Common;
using ModelInterface;
using DALTEDOR.Collections.Collections.Entity;

namespace Entity
{
    [Serializable]
    public class FemLoad : EntityIdTitle, IFemLoad
    {
        /// <summary>
        /// Carried over by both Clone and Edit.
        /// </summary>
        protected int FemapLoadSetId;

        /// <summary>
        /// Starts as a fresh vector, so Clone and Edit can call SetXyz on it without a null check.
        /// </summary>
        public Common.Vector Direction { get; set; } = new Common.Vector();

        /// <summary>
        /// A new array is built on every read.
        /// </summary>
        protected static string[] InfoTitles
        {
            get { return new[] { SharedResources.Properties.Resources.Prop, SharedResources.Properties.Resources.Report_Value }; }
        }

        public override EntityType EntityType { get { return EntityType.FemLoad; } }
        public override string EntityTypeDescription { get { return SharedResources.Properties.Resources.FemLoad; } }

        public FemLoad(int id, string title, string description = "")
            : base(id)
        {
            // base(id) receives no title, so SetTitle supplies it here.
            SetTitle(id, title);
            this.Description = description;
            Definitions = new CollectionIdTitle<IFemLoadDefinition>();
        }

        private void SetTitle(int id, string title)
        {
            // An empty title becomes the type description plus the id, for example "<description>
            // 7" for id 7; a null title is kept as null.
            Title = title == "" ? EntityTypeDescription + " " + id : title;
        }
        public virtual bool CreateLoad(bool bringToTop = true)
        {
            // The base version only clears Definitions and reports success.
            Definitions.Clear();
            return true;
        }

        public int CsysId { get; set; }

        public virtual bool CreateLoad(object status, bool bringToTop = true)
        {
            return true;
        }

        public virtual DaltedorFemLoadType Type
        {
            get { return DaltedorFemLoadType.None; }
        }

        public virtual bool IsPressureLoad { get { return false; } }

        public bool Editable
        {
            // True only for types whose enum value is greater than NxSet, so FemLoadNxSet itself
            // reports false.
            get { return Type > DaltedorFemLoadType.NxSet; }
        }

        public virtual int CreateLoadAnsys()
        {
            return 0;
        }

        public virtual CustomDataTable GetDescriptionTable(IUnitConverterSystem unitSystem = null)
        {
            return null;
        }

        public override IEntityId Clone()
        {
            // The copy gets a new, empty Definitions collection from the constructor, and
            // Direction is copied by value rather than shared.
            var item = new FemLoad(Id, Title, Description);
            item.Direction.SetXyz(Direction.Xyz);
            item.FemapLoadSetId = this.FemapLoadSetId;
            item.CsysId = this.CsysId;
            return item;
        }

        public ICollectionIdTitle<IFemLoadDefinition> Definitions { get; set; }

        public bool IsContentEqual(IFemLoad obj)
        {
            // Only titles are compared.
            return Title == obj.Title;
        }

        public virtual bool LoadData(BinaryReader bReader, ModelInterface.IModel model)
        {
            return true;
        }
        public override void Edit(IEntityId newEntity)
        {
            // base.Edit runs even when newEntity is not a FemLoad. CsysId is not copied here,
            // unlike in Clone.
            base.Edit(newEntity);
            var newFemLoad = newEntity as FemLoad;
            if (newFemLoad is null) return;
            this.Direction.SetXyz(newFemLoad.Direction.Xyz);
            this.FemapLoadSetId = newFemLoad.FemapLoadSetId;
        }

        public virtual bool Save(BinaryWriter binaryWriter)
        {
            return true;
        }

    }
}
