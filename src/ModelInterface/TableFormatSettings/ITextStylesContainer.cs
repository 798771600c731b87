/*
 * Exposes a read-only collection of text styles and a lookup that returns the ITextStyle for a
 * FormatTextStyle value.
 */
using System.Collections.Generic;

namespace ModelInterface.TableFormatSettings
{
    public interface ITextStylesContainer
    {
        IReadOnlyCollection<ITextStyle> TextStyles { get; }

        ITextStyle GetTextStyle(FormatTextStyle style);
    }
}
