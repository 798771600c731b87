/*
 * Display colour of a message; Normal is 0, the default.
 */
namespace DALTEDOR.FEMInterface
{
    public enum MessageColor
    {
        Normal = 0,

        Highlight,
        
        Warning,
        
        ErrorMessage,
    }
}
