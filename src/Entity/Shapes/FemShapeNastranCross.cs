/*
 * Describes a symmetric cross section from five stored dimensions: overall height and width, the
 * vertical arm's width, and separate thicknesses for the vertical and horizontal centre-line
 * segments. The drawing is a twelve-vertex outline centred on the origin, with a vertical arm as
 * wide as WidthBottom and a horizontal arm as tall as Thickness. GetPointPairs gives four segments
 * from the arm tips to the centre. Centroids are half the bounding sizes, with Y and Z swapped
 * when the orientation is horizontal. Every dimension property indexes FemDimensions, which the
 * parser and constructor allocate with five slots before setting values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ModelInterface;
using ModelInterface.Shape;

namespace Entity.Shapes
{
    public class FemShapeNastranCross : FemShapeNastranBase, IShapeThickness, IFemapDimensions, IShapeAreaCalculated
    {
        #region Properties

        //horizontal
        public override double Dim1 => Width - WidthBottom;

        //horizontal
        public override double Dim2 => WidthBottom;

        //vertical
        public override double Dim3 => Height;

        //horizontal
        public override double Dim4 => Thickness;

        public override Bitmap GetPicture => Properties.Resources.NastranCross;

        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.Cross;

        public override SectionStiffenedType StiffenedType => SectionStiffenedType.Stiffened;
        
        #region Dimensions
        
        public override double Height
        {
            get => FemDimensions[0];
            protected set => FemDimensions[0] = value;
        }

        public override double Width
        {
            get => FemDimensions[1];
            protected set => FemDimensions[1] = value;
        }

        /// <summary>
        /// WidthBottom is the vertical arm's width and feeds Dim2 and VerticalArmThickness; Dim1 is
        /// the combined overhang, Width minus this value.
        /// </summary>
        public double WidthBottom
        {
            get => FemDimensions[2];
            private set => FemDimensions[2] = value;
        }
        
        /// <summary>
        /// Slot 3 is the thickness reported for the two vertical segments in
        /// GetThicknessesForEachPart; it is the only dimension setter here that is public.
        /// </summary>
        public double ThicknessHeight //web
        {
            get => FemDimensions[3];
            set => FemDimensions[3] = value;
        }
        
        /// <summary>
        /// Slot 4 is both the drawn height of the horizontal arm and the thickness of the two
        /// horizontal segments.
        /// </summary>
        public double Thickness //flanges
        {
            get => FemDimensions[4];
            private set => FemDimensions[4] = value;
        }
        
        #endregion

        /// <summary>
        /// Drawing aliases: the vertical arm is as wide as Dim2 and the horizontal arm as tall as
        /// Dim4.
        /// </summary>
        private double VerticalArmThickness => Dim2;
        private double HorizontalArmThickness => Dim4;
        
        #endregion

        public override ShapeType Type => ShapeType.NastranCrossSection;

        #region Methods

        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers, Font font)
        {
            var shapePoints = GetShapePoints();
                    
            // The first annotation shows one overhang, half of Width minus the vertical arm: Width
            // 100 and arm 10 give 45, drawn from x -5 to -50 along the top edge.
            var dimensionsHolders = new List<DimensionsHolder>()
            {
                new DimensionsHolder(
                    (Width - VerticalArmThickness) / 2,
                    DimensionsDrawer.TypeOfLine.HorizontalValueAtTop,
                    new PointF((float) -VerticalArmThickness / 2, (float) Height / 2),
                    new PointF((float) -Width / 2, (float) Height / 2)),

                new DimensionsHolder(
                    Height,
                    DimensionsDrawer.TypeOfLine.VerticalArrow,
                    new PointF((float) Width / 2, (float)-Height / 2),
                    new PointF((float) Width / 2 , (float) Height / 2)),
                
                new DimensionsHolder(
                    HorizontalArmThickness,
                    DimensionsDrawer.TypeOfLine.VerticalInside,
                    new PointF((float) -Width / 2, (float)-HorizontalArmThickness / 2),
                    new PointF((float) -Width / 2, (float) HorizontalArmThickness / 2)),
                
                new DimensionsHolder(
                    VerticalArmThickness,
                    DimensionsDrawer.TypeOfLine.HorizontalInsideWithLines,
                    new PointF((float) VerticalArmThickness / 2, (float)-Height / 2),
                    new PointF((float) -VerticalArmThickness / 2, (float) -Height / 2))
            };
            
            var polygonDrawer = new PolygonDrawer();

            return polygonDrawer.GetBitmap(width, height, Width, Height, Orientation,
                IsNastranSection, dimensionsHolders, font, new[] { shapePoints } );
        }
        
        /// <summary>
        /// Twelve vertices trace the plus shape, starting at the bottom-left of the vertical arm.
        /// Each inner corner sits where an arm edge at ±VerticalArmThickness / 2 meets one at
        /// ±HorizontalArmThickness / 2.
        /// </summary>
        private List<PointF> GetShapePoints()
        {
            var shapePoints = new List<PointF>
            {
                new PointF((float) -VerticalArmThickness / 2, (float) -Height / 2),
                new PointF((float) VerticalArmThickness / 2, (float) -Height / 2),
                new PointF((float) VerticalArmThickness / 2, (float) -HorizontalArmThickness / 2),
                new PointF((float) Width / 2, (float) -HorizontalArmThickness / 2),
                new PointF((float) Width / 2, (float) HorizontalArmThickness / 2),
                new PointF((float) VerticalArmThickness / 2, (float) HorizontalArmThickness / 2),
                new PointF((float) VerticalArmThickness / 2, (float) Height / 2),
                new PointF((float) -VerticalArmThickness / 2, (float) Height / 2),
                new PointF((float) -VerticalArmThickness / 2, (float) HorizontalArmThickness / 2),
                new PointF((float) -Width / 2, (float) HorizontalArmThickness / 2),
                new PointF((float) -Width / 2, (float) -HorizontalArmThickness / 2),
                new PointF((float) -VerticalArmThickness / 2, (float) -HorizontalArmThickness / 2),
            };

            return shapePoints;
        }

        protected override void ParseDimensions(double[] vpval)
        {
            // The five slots follow the InitDimensionsNames order h, w, wb, t2, t1.
            FemDimensions = new double[5];
            Height = vpval[42 + DimOffset];
            // The overall width is the sum of the raw values at 40 and 41, rounded to six
            // decimals, so Dim1 recovers the value at 40 up to that rounding: 90 and 10 give Width
            // 100 and Dim1 90.
            var widthTop = Math.Round(vpval[40 + DimOffset] + vpval[41 + DimOffset], 6);
            Width = widthTop;
            // The raw value at 41 + DimOffset sets both the vertical arm width and the vertical
            // segment thickness.
            var widthBottom = vpval[41 + DimOffset];
            WidthBottom = widthBottom;
            var heightThickness = vpval[41 + DimOffset];
            ThicknessHeight = heightThickness;
            var flangeThickness = vpval[43 + DimOffset];
            Thickness = flangeThickness;
        }

        protected override void InitDimensionsNames()
        {
            DimensionsNames = new string[]
            {
                "h", "w", "wb", "t2", "t1"
            };
        }

        public FemShapeNastranCross(ShapeParametersNastranCross parameters) : base("")
        {
            // Slots must exist before the setters below, which write fixed indices.
            FemDimensions = new double[5];

            Height = parameters.Height;
            Width = parameters.Width;
            WidthBottom = parameters.WidthBottom;
            ThicknessHeight = parameters.WidthBottom;
            Thickness = parameters.Thickness;
        }

        #endregion
        
        #region NastranMethods
        
        /// <summary>
        /// Both centroids are half a bounding size, and horizontal orientation swaps which size
        /// maps to Y and Z. Example: Width 100 and Height 80 give Y 50 and Z 40 when horizontal,
        /// otherwise Y 40 and Z 50.
        /// </summary>
        public override double CalculateCentroidY()
        {
            return IsOrientationHorizontal() ? Width / 2 : Height / 2;
        }

        public override double CalculateCentroidZ()
        {
            return IsOrientationHorizontal() ? Height / 2 : Width / 2;
        }

        #endregion
        
        #region Constructors

        /// <summary>
        /// Dimension setup is left to the base constructor.
        /// </summary>
        public FemShapeNastranCross(double[] vpval, bool endA) : base(vpval, endA)
        {
        }
        #endregion
        
        public override List<PointPair> GetPointPairs()
        {
            // Points lie on the axes through the origin, with no centroid or neutral-axis shift,
            // unlike the channel sections. The first and fourth points are the arm tips on x, and
            // the second and third are the tips on y.
            var lowerLeftPoint = new Point3D(-Width/2, 0, 0);
            var upperLeftPoint = new Point3D(0, Height/2, 0);
            var lowerRightPoint = new Point3D(0, -Height/2, 0);
            var upperRightPoint = new Point3D(Width/2, 0, 0);
            var middlePoint = new Point3D(0, 0, 0);
            
            // Two segments lie along x (left tip to centre, centre to right tip) and two along y,
            // each starting or ending at the origin.
            var pointPairs = new List<PointPair>
            {
                new PointPair(lowerLeftPoint, middlePoint),
                new PointPair(middlePoint, upperRightPoint),
                new PointPair(upperLeftPoint, middlePoint),
                new PointPair(middlePoint, lowerRightPoint),
            };
            return pointPairs;
        }
        
        public override List<double> GetThicknessesForEachPart()
        {
            // Order matches GetPointPairs: Thickness for the two x-direction segments, then
            // ThicknessHeight for the two y-direction ones.
            return new List<double>
            {
                Thickness,
                Thickness,
                ThicknessHeight,
                ThicknessHeight
            };
        }
        
        //nastran dims
        public double[] GetDimensions()
        {
            // Dim5 and Dim6 come from the base class, since this type does not declare them.
            return new []{ Dim1, Dim2, Dim3, Dim4, Dim5, Dim6 };
        }


        #region Implementation of IShapeAreaCalculated

        /// <summary>
        /// Vertical arm over full height plus the two horizontal overhangs. Example: h 100, arm 10,
        /// Dim1 90, thickness 8 give 100 * 10 + 8 * 90 = 1720.
        /// </summary>
        public double GetArea()
        {
            return Dim3 * Dim2 + Dim4 * Dim1;
        }

        #endregion
    }

    /// <summary>
    /// Input values for the parameter constructor; its WidthBottom value also sets ThicknessHeight.
    /// </summary>
    public struct ShapeParametersNastranCross
    {
        public double Height { get; set; }

        public double Width { get; set; }

        public double WidthBottom { get; set; }

        public double Thickness { get; set; }
    }
}
