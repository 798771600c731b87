/*
 * Builds one selection rule for each stiffened-panel section that the panel finder matches to the
 * entities of a section-recognition selection. Each rule holds a single Add condition of type
 * Sections, built from that section's id. The title is the localised word for sections followed by
 * the selection's description. Storage, editing and the selection itself are handled by the base
 * class.
 */
using ModelInterface.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using ModelInterface;
using ModelInterface.Selection;
using ModelInterface.SelectionListCondition;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model.Selection;
using SharedResources;
using SharedResources.Properties;

namespace DALTEDOR.Model.SelectionListCondition.RecognitionTools
{
    public class SelectionListConditionSectionsOnSelection: SelectionListConditionRecognitionToolsOnSelection<ISectionsRecognition>
    {
        public override SelectionListConditionType Type => SelectionListConditionType.SectionsOnSelection;

         protected override string GetTitle()
        {
            return Resources.Report_Sections + " on " + RecognitionSelection.GetSelectedItemsDesctiption;
        }
        public SelectionListConditionSectionsOnSelection(IStructuralModel structuralModel, ISectionsRecognition recognitionSelection) : base(structuralModel, recognitionSelection)
        {
        }
        public SelectionListConditionSectionsOnSelection(IStructuralModel structuralModel) : base(structuralModel)
        {
        }
        public override IEnumerable<ISelectionRule> GetSelections(MeshType meshType)
        {
            // Runs lazily, only when enumerated; a missing selection or no matching sections gives
            // an empty sequence.
            if(RecognitionSelection == null) yield break;

            // Materialised once, so the finder is called a single time per enumeration.
            IPanelFinderSection[] selectedSections = GetSectionsOnSelection().ToArray();
            if(!selectedSections.Any()) yield break;

            foreach (IPanelFinderSection section in selectedSections)
            {
                var newSelection = new SelectionRule(StructuralModel, meshType);
                var panelConditions = new ConditionObject(StructuralModel.Model,
                    ConditionOperation.Add, section.Id.GetArray(), ConditionObjectType.Sections);
                newSelection.AddCondition(panelConditions);
                yield return newSelection;
            }
        }

        private IEnumerable<IPanelFinderSection> GetSectionsOnSelection()
        {
            if (RecognitionSelection == null) return new List<IPanelFinderSection>();
            var selectedEntitiesIds = RecognitionSelection.GetEntities();
            // The selected entity ids are passed straight to the panel finder, which decides which
            // sections they belong to.
            var selectedSections = StructuralModel.RecognitionTools.StiffenedPanelFinder.GetSectionsByElementsIdsAnyInSection(selectedEntitiesIds);
            return selectedSections;
        }

        public override ISelectionListCondition Clone()
        {
            // The base constructor clones the selection and throws on null, so Clone needs a
            // selection to be set.
            return new SelectionListConditionSectionsOnSelection(StructuralModel, RecognitionSelection);
        }
    }
}
