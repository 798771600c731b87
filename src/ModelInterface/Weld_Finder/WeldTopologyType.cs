/*
 * Distinguishes Shell from Solid; IWeld exposes this through its get-only WeldTopologyType.
 */
namespace ModelInterface.Weld_Finder
{
    public enum WeldTopologyType
    {
        Shell,
        Solid
    }
}
