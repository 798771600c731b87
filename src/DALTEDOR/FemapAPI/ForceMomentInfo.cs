/*
 * Holds a force, a moment and their origin as vectors, built from six components and an origin
 * array.
 */
namespace DALTEDOR.FemapAPI;

using femap;
using Common;
using DALTEDOR.FEMInterface;

public struct ForceMomentInfo
{
    public Vector Force;
    public Vector Moment;
    public Vector Origin;

    public ForceMomentInfo(double fx, double fy, double fz, double mx, double my, double mz, double[] origin)
    {
        this.Force = new Vector(fx, fy, fz);
        this.Moment = new Vector(mx, my, mz);
        this.Origin = new Vector(origin);
    }
}
