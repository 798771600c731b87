/*
 * A settable height and width pair, both stored as double.
 */
namespace ModelInterface
{
    public interface ISize
    {
        double Height { get; set; }
        double Width { get; set; }
    }
}
