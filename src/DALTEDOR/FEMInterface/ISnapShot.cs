/*
 * Single SnapShot call, taking no input and returning nothing.
 */
namespace DALTEDOR.FEMInterface
{
    public interface ISnapShot
    {
        void SnapShot();
    }
}
