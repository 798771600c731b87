/*
 * Models a solid circular rod from a single stored value, Radius, which sits in a one-slot
 * FemDimensions array filled from raw offset 40 or from an explicit radius. Height, Width,
 * Diameter and GetThickness all derive from it as twice the radius. GetDescriptionPicture hands a
 * bounding box and a radius callout to CircleDrawer.
 */
using CommonInterfaces;
using Entity.Properties;
using ModelInterface;
using ModelInterface.Shape;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Entity.Shapes
{
    public class FemShapeNastranRod: FemShapeNastranBase, IShapeRadius,ISectionMidplaneCircle, IShapeCircularBar, IFemapDimensions, IShapeAreaCalculated
    {
       
        public override double Dim1 => Radius;
        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.CircleBar;
        public override Bitmap GetPicture => Properties.Resources.CircularBar;
        public override SectionStiffenedType StiffenedType => SectionStiffenedType.Unstiffened;
        public override double Height => Radius*2;
        public override double Width => 2 * Radius;
        public double Radius { get => FemDimensions[0]; protected set => FemDimensions[0] = value; }
        public double Diameter => 2 * Radius;
        public override ShapeType Type => ShapeType.NastranRodSection;

        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers, Font font)
        {

            List<PointF> shapePoints = GetShapePoints();
            List<DimensionsHolder> dimHolders = new List<DimensionsHolder>()
            {
                new DimensionsHolder(Radius, DimensionsDrawer.TypeOfLine.HorizontalLine, new PointF(0, 0), new PointF((float)(Radius* Math.Cos(2* Math.PI / 3)), (float)(Radius * Math.Sin(2 * Math.PI /3))))   ,
            } ;
            CircleDrawer shapeDrawer = new CircleDrawer();
            return  shapeDrawer.GetBitmap(width, height, Width, Height, shapePoints, new List<PointF>() { new PointF(0, 0), new PointF(0, 0)}, Orientation, IsNastranSection, dimHolders, font);
        }
        /// <summary>
        /// Returns only the bounding-box corners (-Radius,-Radius) and (Radius,Radius), not an
        /// outline.
        /// </summary>
        protected List<PointF> GetShapePoints()
        {
            List<PointF> shapePoints = new List<PointF>
            {
                new PointF((float)-Radius,(float)-Radius)     ,
                new PointF((float)Radius, (float)Radius)  ,
            };
            return shapePoints;
        }
        protected override void ParseDimensions(double[] vpval)
        {
            FemDimensions = new double[1];
            Radius = vpval[40 + DimOffset];
        }
        protected override void InitDimensionsNames()
        {
            DimensionsNames= new string[] { "r" };
        }
        public FemShapeNastranRod(double radius):base("")
        {
            FemDimensions = new double[1];
            Radius = radius;
        }

        /// <summary>
        /// The centroid is one radius in from the bounding-box edge along each axis.
        /// </summary>
        public override double CalculateCentroidY()
        {
            return Radius;
        }
        public override double CalculateCentroidZ()
        {
            return Radius;
        }

        public FemShapeNastranRod(double[] vpval, bool endA) : base(vpval, endA)
        {
        }

        double ISectionMidplaneCircle.MiddleRadius()
        {
            return Radius;
        }
        /// <summary>
        /// The bar has no wall, so the midplane thickness is zero while MiddleRadius is the full
        /// radius.
        /// </summary>
        double ISectionMidplaneCircle.ShapeThickness()
        {
            return 0;
        }

        /// <summary>
        /// A solid bar has no thin-walled segments, so this list and the thickness list below are
        /// both empty.
        /// </summary>
        public override List<PointPair> GetPointPairs()
        {
            return new List<PointPair>();
        }

        public override List<double> GetThicknessesForEachPart()
        {
            return new List<double>();
        }
        /// <summary>
        /// Reports the full diameter as the section thickness.
        /// </summary>
        public override double GetThickness()
        {
            return Radius*2;
        }
        public double[] GetDimensions()
        {
            return new double[] { Dim1, Dim2, Dim3, Dim4, Dim5, Dim6 };
        }

        /// <summary>
        /// pi*D*D/4 equals pi*R*R; Radius 1 gives D 2 and an area of pi, about 3.1416.
        /// </summary>
        public double GetArea()
        {
            return Math.PI * Diameter* Diameter / 4;
        }
    }
}
