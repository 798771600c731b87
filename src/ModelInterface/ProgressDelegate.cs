/*
 * Declares a delegate that takes an IProgressCallback and another that takes nothing.
 */
namespace ModelInterface
{
	public delegate void ProgressDelegate(IProgressCallback callback);
	public delegate void VoidDelegate();
}
