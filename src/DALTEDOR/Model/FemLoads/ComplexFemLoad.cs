/*
 * Base for loads that keep the model they belong to and a selection rule set through SetSelection,
 * with the Femap application looked up through the shared context.
 */
using ModelInterface;
using ModelInterface.Fem_Load;
using DALTEDOR.FEM;
using DALTEDOR.FemapAPI; 
using SharedResources;

namespace DALTEDOR.Model.FemLoads
{
    public abstract class ComplexFemLoad : global::Entity.FemLoad, IComplexFemLoad
    {
        protected readonly IModel Model;
        protected FemapApplication FemapApp => Context.Get().FemApp<FemapApplication>();

        protected ComplexFemLoad(IModel model, int id, string title, string description = "") : base(id,title,description)
        {
            Model = model;
        }

        public ISelectionRule Selection { get; protected set; }

        public void SetSelection(ISelectionRule selection)
        {
            // Stores what Clone returns rather than the argument itself, and a null argument
            // throws here.
            Selection = selection.Clone();
        }
    }
}
