/*
 * Lists the brace classifications K, Ty and Cross; First and Last alias K and Cross to mark the
 * ends of the range.
 */
namespace DALTEDOR.Model.ConnectionFinders.Brace
{
    public enum BraceClassificationType
    {
        K, 
        First = K,
        Ty,
        Cross,
        Last = Cross
    }
}
