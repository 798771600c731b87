/*
 * Candidate finder for regular hot spots: it scores direction through
 * RegularHotSpotAllocatorForward.DirectionMeasure and projects a side length by the sine of the
 * angle. For example, length 10 at 30 degrees projects to 5.
 */
using System;
using ModelInterface;
using ModelInterface.HotSpotLocationFinder;

namespace DALTEDOR.Model.Tools
{
    class RegularCandidatePairsFinder : CandidatePairsFinderBase
    {
        public RegularCandidatePairsFinder(IModel model, double[] weldVector)
            : base(model, weldVector)
        {
        }

        protected override double GetWrongDirectionMeasure(IAdjacentNode node)
        {
            return RegularHotSpotAllocatorForward.DirectionMeasure(node.Angle);
        }

        protected override double ApplyProjection(double sideLength, double angleDegrees)
        {
            return sideLength * Math.Sin(angleDegrees * Math.PI / 180);
        }
    }
}
