/*
 * Combines the text styles of ITextStylesContainer with table display options and a get-only
 * FirstPage layout built from rows, columns and cells.
 */
namespace ModelInterface.TableFormatSettings
{
    public interface IReportLayoutProfile : ITextStylesContainer
    {
        bool HighLightMinMaxValue { get; set; }
        TableBorderStyle BorderStyle { get; set; }
        bool ShowEvenRowsWithGrayColor { get; set; }
        IReportLayoutItem FirstPage { get; }
    }
}
