/*
 * Candidate finder for tip hot spots: it scores direction through
 * TipHotSpotAllocator.DirectionMeasure and projects a side length by the cosine of the angle. For
 * example, length 10 at 60 degrees projects to 5.
 */
using System;
using ModelInterface;
using ModelInterface.HotSpotLocationFinder;

namespace DALTEDOR.Model.Tools
{
    class TipCandidatePairsFinder : CandidatePairsFinderBase
    {
        public TipCandidatePairsFinder(IModel model, double[] weldVector)
            : base(model, weldVector)
        {
        }

        protected override double GetWrongDirectionMeasure(IAdjacentNode node)
        {
            return TipHotSpotAllocator.DirectionMeasure(node.Angle);
        }

        protected override double ApplyProjection(double sideLength, double angleDegrees)
        {
            return sideLength * Math.Cos(angleDegrees * Math.PI / 180);
        }
    }
}
