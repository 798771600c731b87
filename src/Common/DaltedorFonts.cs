/*
 * Provides shared GDI+ fonts. Each one is built on first read and cached in a static field, so
 * every later read returns the same instance. Several use Microsoft Sans Serif at 8.25 points in
 * different styles; others use larger regular sizes, and two are small Arial fonts.
 */
using System.Drawing;

namespace Common;

/// <summary>
/// Callers share one instance per property, so disposing a font obtained here would break every
/// other user of that property.
/// </summary>
public static class DaltedorFonts
{
    private static Font _defaultDaltedorFont;
    public static Font Default => _defaultDaltedorFont ??= new Font(new FontFamily("Microsoft Sans Serif"), 8.25f, FontStyle.Regular);

    private static Font _treeNodeBoldFont;
    public static Font TreeNodeBold => _treeNodeBoldFont ??= new Font(new FontFamily("Microsoft Sans Serif"), 8.25f, FontStyle.Bold);

    /// <summary>
    /// Returns the Default instance itself, while MessageNormal builds a separate font with
    /// identical settings.
    /// </summary>
    public static Font TreeNodeNormal => Default;

    private static Font _messageBoldFont;
    public static Font MessageBold => _messageBoldFont ??= new Font(new FontFamily("Microsoft Sans Serif"), 8.25f, FontStyle.Bold);

    private static Font _messageItalicFont;
    public static Font MessageItalic => _messageItalicFont ??= new Font(new FontFamily("Microsoft Sans Serif"), 8.25f, FontStyle.Italic);

    private static Font _messageNormalFont;
    public static Font MessageNormal => _messageNormalFont ??= new Font(new FontFamily("Microsoft Sans Serif"), 8.25f, FontStyle.Regular);

    private static Font _microsoftSansSerif10Normal;
    public static Font MicrosoftSansSerif10Normal => _microsoftSansSerif10Normal ??= new Font(new FontFamily("Microsoft Sans Serif"), 10, FontStyle.Regular);

    private static Font _microsoftSansSerif12Normal;
    public static Font MicrosoftSansSerif12Normal => _microsoftSansSerif12Normal ??= new Font(new FontFamily("Microsoft Sans Serif"), 12, FontStyle.Regular);

    private static Font _microsoftSansSerif14Normal;
    public static Font MicrosoftSansSerif14Normal => _microsoftSansSerif14Normal ??= new Font(new FontFamily("Microsoft Sans Serif"), 14, FontStyle.Regular);

    private static Font _microsoftSansSerif16Normal;
    public static Font MicrosoftSansSerif16Normal => _microsoftSansSerif16Normal ??= new Font(new FontFamily("Microsoft Sans Serif"), 16, FontStyle.Regular);

    private static Font _microsoftSansSerif18Normal;
    public static Font MicrosoftSansSerif18Normal => _microsoftSansSerif18Normal ??= new Font(new FontFamily("Microsoft Sans Serif"), 18, FontStyle.Regular);

    private static Font _microsoftSansSerif20Normal;
    public static Font MicrosoftSansSerif20Normal => _microsoftSansSerif20Normal ??= new Font(new FontFamily("Microsoft Sans Serif"), 20, FontStyle.Regular);
    
    private static Font _arial_7_ShapeDrawing;
    /// <summary>
    /// This constructor takes a family name and a size and uses regular style, with the size
    /// measured in points.
    /// </summary>
    public static Font Arial_7_ShapeDrawing => _arial_7_ShapeDrawing ??= new Font("Arial", 7);
    
    private static Font _arial_7_25_ShapeDrawing;
    public static Font Arial_7_25_ShapeDrawing => _arial_7_25_ShapeDrawing ??= new Font("Arial", 7.25f);

}
