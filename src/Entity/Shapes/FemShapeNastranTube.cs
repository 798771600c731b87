/*
 * Describes a hollow circular section for NASTRAN. FemDimensions holds two values: the outer
 * radius in slot 0 and the wall thickness in slot 1. ParseDimensions derives the thickness from an
 * outer and inner value. The Dim values, picture, midplane radius and area are all computed from
 * these two slots. Because a tube has no straight parts, the point-pair and thickness lists are
 * empty.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using ModelInterface;
using SharedResources;
using Common;
using ModelInterface.Shape;

namespace Entity.Shapes
{
    public class FemShapeNastranTube : FemShapeCircularTubeBase, ISectionMidplaneCircle, IShapeNastran, IFemapDimensions, IShapeAreaCalculated
    {
        #region IShapeNastran

        /// <summary>
        /// Dim1 is the outer radius and Dim2 the inner radius. For example, R 5 and t 1 give Dim2 =
        /// 4. Dim3 to Dim6 are zero.
        /// </summary>
        public double Dim1 => Radius;

        public double Dim2 => Radius - Thickness;

        public double Dim3 => 0.0;

        public double Dim4 => 0.0;

        public double Dim5 => 0.0;

        public double Dim6 => 0.0;

        #endregion

        public override Bitmap GetPicture => Properties.Resources.CircularTube;

        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.CircleTube;

        public override SectionStiffenedType StiffenedType => SectionStiffenedType.Unstiffened;

        /// <summary>
        /// Height and Width are both the outer diameter, so the drawing box is square.
        /// </summary>
        public override double Height => Radius * 2;

        public override double Width => 2 * Radius;

        public override double Radius
        {
            get
            {
                return FemDimensions[0];
            }
            protected set
            {
                FemDimensions[0] = value;
            }
        }
        public override double Thickness
        {
            get
            {
                return FemDimensions[1];
            }
            protected set
            {
                FemDimensions[1] = value;
            }
        }

        public override ShapeType Type => ShapeType.NastranTubeSection;


        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers, Font font)
        {
            List<PointF> shapePointsOuter = GetShapePoints();
            List<PointF> shapePointsInner = GetShapeInnerPoints();

            CircleDrawer circleDrawer = new CircleDrawer();

            List<DimensionsHolder> dimensions = new List<DimensionsHolder>()
            {
                new DimensionsHolder(Radius, DimensionsDrawer.TypeOfLine.HorizontalLine, new PointF(0, 0),
                    new PointF( (float) (Radius * Math.Cos( 2 * Math.PI/3)),(float) (Radius * Math.Sin(2 * Math.PI/3)))),
                new DimensionsHolder(Thickness, DimensionsDrawer.TypeOfLine.VerticalInsideWithouLines, new PointF(0, (float) (-Radius)), new PointF(0, (float) (-Radius + Thickness))),
            };

            return circleDrawer.GetBitmap(
                 width, height, Width, Height, shapePointsOuter, shapePointsInner, Orientation, IsNastranSection, dimensions, font);
        }

        /// <summary>
        /// Dystans miêdzy dwoma skrajnimi punktami figury
        /// </summary>
        private List<PointF> GetShapePoints()
        {
            // These are the two opposite corners of the outer circle's bounding square, from which
            // the drawer takes the circle.
            List<PointF> pointsOuter = new List<PointF>
            {
                new PointF((float)(-Radius), (float)(-Radius)),
                new PointF((float)Radius, (float)Radius)
            };
            return pointsOuter;
        }

        private List<PointF> GetShapeInnerPoints()
        {
            // These are the corners of the inner circle's bounding square, each moved inward by
            // the wall thickness.
            List<PointF> shapePointsInner = new List<PointF>
            {
                new PointF((float)(-Radius + Thickness), (float)(-Radius + Thickness)),
                new PointF((float)(Radius - Thickness), (float)(Radius - Thickness))
            };
            return shapePointsInner;
        }

        protected override void ParseDimensions(double[] vpval)
        {
            // The two-slot array must exist before the Radius and Thickness setters write to it.
            FemDimensions = new double[2];

            double valOuter = vpval[40 + DimOffset];
            double valInner = vpval[41 + DimOffset];
            Radius = valOuter;
            // The thickness is the outer value minus the inner value, rounded to six decimals. For
            // example, 5.0 - 4.8 is stored as 0.2 instead of 0.20000000000000018.
            Thickness = Math.Round(valOuter - valInner, 6);
        }

        protected override void InitDimensionsNames()
        {
            DimensionsNames = new[] { "r", "t" };
        }

        public FemShapeNastranTube(double[] vpval, bool endA) : base(vpval, endA)
        {
        }

        /// <summary>
        /// TWORZY TYLKO OPIS FIZYCZNY
        /// </summary>
        public FemShapeNastranTube(double radius, double thickness) : base("")
        {
            // The array is allocated before the two setters because both write into it.
            FemDimensions = new double[2];
            Radius = radius;
            Thickness = thickness;
        }

        #region ISectionMidplaneCircle Members

        double ISectionMidplaneCircle.MiddleRadius()
        {
            // The midplane sits half a wall inward from the outer radius. For example, R 5 and t 1
            // give 4.5.
            double R = Radius - Thickness / 2;
            return R;
        }
        double ISectionMidplaneCircle.ShapeThickness()
        {
            return Thickness;
        }
        #endregion

        public override List<PointPair> GetPointPairs()
        {
            // Returns empty lists here and in GetThicknessesForEachPart, so callers that pair
            // segments with thicknesses get zero entries of each.
            return new List<PointPair>();            
        }

        public override List<double> GetThicknessesForEachPart()
        {
            return new List<double>();
        }

        public override double GetThickness()
        {
            return Thickness;
        }

        #region IProperties Members

        public double[] GetDimensions()
        {
            return new double[] { Dim1, Dim2, Dim3, Dim4, Dim5, Dim6 };
        }

        #endregion

        public double GetArea()
        {
            // Subtracts the bore from the full disc: pi*D^2/4 - pi*(D - 2t)^2/4. With D 10 and t 1
            // this is pi*(100 - 64)/4 = 9*pi, about 28.27.
            return Math.PI * Diameter * Diameter / 4d - Math.PI * (Diameter - 2d * Thickness) * (Diameter - 2d * Thickness) / 4d;
        }
    }
}
