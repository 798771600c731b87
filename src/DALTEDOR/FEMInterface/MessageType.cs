/*
 * Message kinds; Normal is 0, and Command, at 4, lies beyond MessageColor's range of 0 to 3.
 */
namespace DALTEDOR.FEMInterface
{
    public enum MessageType
    {
        Normal = 0,

        Hightlight,

        Warning,

        ErrorType,
        
        Command
    }
}
