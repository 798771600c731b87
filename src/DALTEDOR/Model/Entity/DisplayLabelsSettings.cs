/*
 * Holds the label display options (orientation, content, font size, layout) and copies them
 * between instances; Clone builds a new instance and fills it through Edit, so both paths copy the
 * same six properties.
 */
using Common.Enums;
using CommonInterfaces;
using DALTEDOR.Model.Enums;
using SharedResources;
using System;

namespace DALTEDOR.Model.Entity
{
  public class DisplayLabelsSettings : IEditable, ICloneable
  {
    /// <summary>
    /// Show labels in one side only or both?
    /// </summary>
    public LabelOrientation Orientation { get; set; }

    public ShowOnLabel LabelType { get; set; } = ShowOnLabel.IdAndTitle;
    public FemFontSize FontSize { get; set; } = FemFontSize.Pt10;
    public virtual bool DisplayFullSelection { get; set; }
    public int FromTop { get; set; } = 5;
    public int ItemsPerRow { get; set; } = LabelPlotter.LocalColorsCount;

    /// <summary>
    /// Maps the FontSize enum to a point size; any value not listed falls to the default branch and
    /// yields 8.
    /// </summary>
    public int GetFontSizeInPoints()
    {
      switch (FontSize)
      {
        default: return 8;
        case FemFontSize.Pt8: return 8;
        case FemFontSize.Pt10: return 10;
        case FemFontSize.Pt12: return 12;
        case FemFontSize.Pt14: return 14;
        case FemFontSize.Pt18: return 18;
        case FemFontSize.Pt24: return 24;
        case FemFontSize.Pt32: return 32;
      }
    }

    public object Clone()
    {
      // The copy is always a plain DisplayLabelsSettings, even when called on a derived instance.
      var result = new DisplayLabelsSettings();
      result.Edit(this);
      return result;
    }

    public void Edit(IEditable source)
    {
      // A source of another type is ignored, leaving every property unchanged.
      if (!(source is DisplayLabelsSettings))
        return;
      var entity = (DisplayLabelsSettings)source;
      LabelType = entity.LabelType;
      FontSize = entity.FontSize;
      ItemsPerRow = entity.ItemsPerRow;
      FromTop = entity.FromTop;
      Orientation = entity.Orientation;
      DisplayFullSelection = entity.DisplayFullSelection;
    }
  }
}
