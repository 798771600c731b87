/*
 * Two number display formats: General as 0, the enum default, and Scientific as 1.
 */
namespace Common.Enums
{
    public enum NumberFormatType
    {
        General,
        Scientific,
    }
}
