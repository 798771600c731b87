/*
 * Defines the common contract for selection conditions and the defaults subclasses override. These
 * are an empty entity list, an empty description, not-all-selected, an operation-only save and
 * load, and equality by type and operation. `Save` and `LoadData` write and read the operation
 * integer first, so subclasses call the base before their own fields. Two static factories choose
 * the shape-property condition class from the application type in the current `Context`.
 */
using System.IO;
using ModelInterface;
using ModelInterface.Selection;
using ModelInterface.Shape;

namespace DALTEDOR.Model.Selection
{
    using FEM;

    /// <summary>
    /// Basic conditions of GroupSelection.
    /// </summary>
    public class ConditionBase : ICondition, System.ICloneable
    {
        /// <summary>
        /// The model passed to the constructor. Subclasses use it to look up elements and nodes,
        /// and `Clone` passes it on so copies work on the same model.
        /// </summary>
        protected IModel Model { get; }

        #region Properties

        public virtual bool IdBased => false;

        /// <summary>
        /// Plus, minus or multiply.
        /// </summary>
        public virtual ConditionOperation Operation { get; set; }

        public virtual bool Editable => true;

        /// <summary>
        /// Converts Operation to displayable string.
        /// </summary>
        protected string OperationToString
        {
            get
            {
                // It maps each operation to the sign shown before a description. An operation
                // outside these four yields an empty string.
                switch (Operation)
                {
                    case ConditionOperation.Add:
                        return " + ";
                    case ConditionOperation.Remove:
                        return " - ";
                    case ConditionOperation.Reselect:
                        return " x ";
                    case ConditionOperation.Invertion:
                        return " R ";
                    default:
                        return "";
                }
            }
        }

        public virtual ConditionType Type => ConditionType.None;

        #endregion


        public ConditionBase(IModel model)
        {
            this.Model = model;
        }

        /// <summary>
        /// Indicator if all entities of model are selected.
        /// </summary>
        /// <param name="meshType">Selected entities.</param>
        /// <param name="recognitionTools">Needed to input WeldFinder selection.</param>
        public virtual bool AllSelected(MeshType meshType, IRecognitionTools recognitionTools)
        {
            return false;
        }

        /// <summary>
        /// Returns selected element or nodes indexes.
        /// </summary>
        /// <param name="meshType">Selected entities.</param>
        /// <param name="entitySelector">Search by.</param>
        /// <param name="recognitionTools">Needed to input WeldFinder selection.</param>
        public virtual int[] Entities(MeshType meshType, EntityIndexSelector entitySelector, IRecognitionTools recognitionTools)
        {
            // By default no entities match. Subclasses that select something override this.
            return new int[0];
        }

        #region Clonable

        /// <summary>
        /// The default clone copies only `Model` and `Operation`. Subclasses with their own
        /// settings override it so those settings are kept.
        /// </summary>
        public virtual object Clone()
        {
            return new ConditionBase(Model)
            {
                Operation = Operation
            };
        }

        #endregion

        /// <summary>
        /// The base version copies only the operation from the given condition. Subclasses override
        /// it to copy their own settings as well.
        /// </summary>
        public virtual void Edit(ICondition condition)
        {
            this.Operation = condition.Operation;
        }

        /// <summary>
        /// Formatted condition description for Selection condition tree.
        /// </summary>
        public virtual string GetDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            return "";
        }

        /// <summary>
        /// If `obj` is null or not a `ConditionBase`, `c?.Type` is null and never equals this type,
        /// so the result is false.
        /// </summary>
        public override bool Equals(object obj)
        {
            ConditionBase c = obj as ConditionBase;

            if (this.Type != c?.Type) return false;
            if (this.Operation != c?.Operation) return false;

            return true;
        }

        #region Nonclonable

        public virtual bool LoadData(BinaryReader binaryReader)
        {
            // It reads exactly one `Int32`, the same one `Save` writes. The read order must match
            // the write order, or every following field in the stream is misread.
            this.Operation = (ConditionOperation)binaryReader.ReadInt32();
            return true;
        }

        public virtual bool Save(BinaryWriter binaryWriter)
        {
            binaryWriter.Write((int)this.Operation);
            return true;
        }

        #endregion

        /// <summary>
        /// Formatted condition description for Selection items tree.
        /// </summary>
        public virtual string GetItemDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            return "";

        }

        /// <summary>
        /// Condition update.
        /// </summary>
        public virtual void Update()
        {

        }

        /// <summary>
        /// The concrete class is chosen by `Context.Get().AppType`. For example, Femap gets
        /// `ConditionPropertyShape`. Any other application type throws
        /// `ArgumentOutOfRangeException`.
        /// </summary>
        public static IConditionPropertyShape CreateShapeCondition(IModel model, ConditionOperation operation, ShapeFamily shapeFamily)
        {
            switch (Context.Get().AppType)
            {
                case AppName.Nx:
                    return new ConditionNxPropertyShape(model, operation, shapeFamily);
                case AppName.Femap:
                    return new ConditionPropertyShape(model, operation, shapeFamily);
                case AppName.Ansys:
                    return new ConditionAnsysPropertyShape(model, operation, shapeFamily);
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// This has the same dispatch as the overload above, but the condition is built from
        /// explicit ids instead of a shape family.
        /// </summary>
        public static IConditionPropertyShape CreateShapeCondition(IModel model, ConditionOperation operation, int[] ids)
        {
            switch (Context.Get().AppType)
            {
                case AppName.Nx:
                    return new ConditionNxPropertyShape(model, operation, ids);
                case AppName.Femap:
                    return new ConditionPropertyShape(model, operation, ids);
                case AppName.Ansys:
                    return new ConditionAnsysPropertyShape(model, operation, ids);
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }
    }
}
