/*
 * Text cell whose displayed string is the stored value itself.
 */
namespace Common
{
    public class TextCustomDataCell : BaseCustomDataCell, ICustomDataCell
    {
        public string Value { get; set; }

        /// <summary>
        /// Returns Value as it is, so an unset cell gives null rather than the empty string that
        /// the other cells give.
        /// </summary>
        public string ValueString => Value;

        public ResultColumnType Type => ResultColumnType.Text;

        ICustomDataCell ICustomDataCell.Clone()
        {
            return Clone() as TextCustomDataCell;
        }

        public override BaseCustomDataCell Clone()
        {
            TextCustomDataCell clone = new TextCustomDataCell();

            clone.Edit(this);

            return clone;
        }

        public override void Edit(BaseCustomDataCell source)
        {
            // A source of another cell type becomes null, so nothing is copied.
            Edit(source as TextCustomDataCell);
        }

        public void Edit(TextCustomDataCell source)
        {
            if (source == null)
                return;

            base.Edit(source);

            Value = source.Value;
        }
    }
}
