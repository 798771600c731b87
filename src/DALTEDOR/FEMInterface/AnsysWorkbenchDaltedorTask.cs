/*
 * Names the Workbench task to edit; None is -1, Model 0.
 */
namespace DALTEDOR.FEMInterface
{
    public enum AnsysWorkbenchDaltedorTask
    {
        None = -1,
        Model,
        Recognition,
        LoadCombinations,
        Standards,
        Reports
    }
}
