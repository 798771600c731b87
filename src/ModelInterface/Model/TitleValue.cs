/*
 * A mutable pair of a title string and a value string.
 */
namespace ModelInterface.Model
{
    public struct TitleValue : ITitleAndStringValue
    {
        public string Title { get; set; }
        public string Value { get; set; }
    }
}
