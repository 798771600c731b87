/*
 * Font choices numbered implicitly from 0 in declared order, so reordering the members changes
 * their numeric values.
 */
namespace ModelInterface
{
    /// <summary>
    /// Available fonts.
    /// </summary>
    public enum FontName
    {
        MsSansSerif,
        MsSerif,
        Courier,
        Modern,
        Script,
        Arial,
        TimesNewRoman,
        CourierNew,
        MsuiGothic,
        MsMincho,
        MsShellDlg
    }
}
