/*
 * Names the inertia axis to use, Iyy at 0 or Izz at 1, with None at -1.
 */
namespace ModelInterface
{
  public enum InertiaToUse
  {
    None=-1,
    Iyy=0,
    Izz=1
  }
}
