/*
 * Base class for selection-list conditions built on a recognition selection of type T. It holds
 * the selection and exposes it through a non-generic interface. It also handles copying the
 * selection in Edit and writing and reading it in binary form. Selections passed to the
 * constructor or taken over by Edit are cloned, so the condition never shares its selection with
 * its source.
 */
using System;
using ModelInterface.Model;
using System.IO;
using Common;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface;
using ModelInterface.SelectionListCondition;

namespace DALTEDOR.Model.SelectionListCondition.RecognitionTools
{
    public interface ISelectionListConditionRecognitionToolsOnSelection
    {
        IRecognitionSelection RecognitionSelection { get; set; }
    }
    public abstract class SelectionListConditionRecognitionToolsOnSelection<T>: SelectionListCondition, ISelectionListConditionRecognitionToolsOnSelection where T : IRecognitionSelection
    {
        protected abstract string GetTitle();
        public override string Title => GetTitle();
        public T RecognitionSelection { get; set; }
        IRecognitionSelection ISelectionListConditionRecognitionToolsOnSelection.RecognitionSelection
        {
            get => RecognitionSelection;
            set
            {
                // Assigning null through the interface is ignored. A value that is not a T makes
                // the cast throw.
                if (value == null) return;
                RecognitionSelection = (T)value;
            }
        }
        protected SelectionListConditionRecognitionToolsOnSelection(IStructuralModel structuralModel , T recognitionSelection) : base(structuralModel)
        {
            if(recognitionSelection == null) throw new ArgumentNullException("recognitionSelection","recognition selection cannot be null");
            // Stores a clone, so later changes to the caller's selection do not reach this
            // condition.
            RecognitionSelection = (T)recognitionSelection.Clone();
        }
        protected SelectionListConditionRecognitionToolsOnSelection(IStructuralModel structuralModel) : base(structuralModel)
        {

        }

        public override void Edit(ISelectionListCondition conditionSource)
        {
            base.Edit(conditionSource);
            if (!(conditionSource is SelectionListConditionRecognitionToolsOnSelection<T> source)) return;
            var newSelection = source.RecognitionSelection?.Clone();
            // Cleared first, so a source without a selection leaves this condition without one
            // too.
            RecognitionSelection = default(T);
            if (newSelection != null)
            {
                RecognitionSelection = (T)newSelection;
            }
        }


        public override bool Save(BinaryWriter binaryWriter)
        {
            // Stream layout is a presence flag, then the selection type, then the selection's own
            // data; LoadData reads it back in this order.
            bool writeSelection = (RecognitionSelection != null);
            binaryWriter.Write(writeSelection);
            if (writeSelection) {
                binaryWriter.WriteEnum(RecognitionSelection.Type);
                RecognitionSelection.Save(binaryWriter);
            }
              
            return true;
        }

        public override bool LoadData(BinaryReader binaryReader, IStructuralModel structuralModel)
        {
            base.LoadData(binaryReader, structuralModel);
            bool readSelection = binaryReader.ReadBoolean();
            if (readSelection)
            {
                RecognitionSelectionType selectionType = binaryReader.ReadEnum<RecognitionSelectionType>();
                // The type is read first so that a selection of the right concrete class can be
                // created before its data is loaded. The cast throws if the created class is not a
                // T.
                RecognitionSelection = (T)RecognitionSelectionBase.CreateBytype(selectionType);
                RecognitionSelection?.LoadData(binaryReader, structuralModel);
            }
            return true;
        }
    }
}
