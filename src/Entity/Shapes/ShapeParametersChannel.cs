namespace Entity.Shapes
{

  /// <summary>
  /// Plain value holder for channel dimensions in metres or inches; nothing here checks that
  /// thicknesses fit inside the height or widths.
  /// </summary>
  public struct ShapeParametersChannel
  {
    // Properties

    /// <summary>
    /// [m], [in]
    /// </summary>
    public double Height { get; set; }

    /// <summary>
    /// [m], [in]
    /// </summary>
    public double WidthTop { get; set; }

    /// <summary>
    /// [m], [in]
    /// </summary>
    public double WidthBottom { get; set; }

    /// <summary>
    /// [m], [in]
    /// </summary>
    public double ThicknessTop { get; set; }

    /// <summary>
    /// [m], [in]
    /// </summary>
    public double Thickness { get; set; }

    /// <summary>
    /// [m], [in]
    /// </summary>
    public double ThicknessBottom { get; set; }
  }
}
