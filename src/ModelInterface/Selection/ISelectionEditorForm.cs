/*
 * Base form for selection editors: Init has an empty virtual body, Selection can only be set from
 * this class or a subclass, and IsAllCategory always returns true.
 */
using ModelInterface.Model;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ModelInterface.Selection
{
    public class ISelectionEditorForm : Form
    {
        public IWindowsFormsEditorService EditorService;

        public ISelectionRule Selection { get; protected set; }
        public bool IsAllCategory => true;

        public virtual void Init(IStructuralModel structuralModel, ISelectionRule selection, IWindowsFormsEditorService wfes)
        {
        }
    }
}
