/*
 * Enumerates four pre-removal options for recognition, numbered 0 to 3.
 */
namespace ModelInterface.Enums
{
    public enum RecogntionPreRemoveAction
    {
        RemoveAll = 0,
        KeepModified = 1,
        KeepAll = 2,
        Cancel = 3,
    }
}
