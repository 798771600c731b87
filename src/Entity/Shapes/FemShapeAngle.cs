/*
 * Models an angle (L) section whose four dimensions live in FemDimensions, with each dimension
 * property reading or writing one fixed slot. An instance is built either from a value array, read
 * at fixed indices shifted by DimOffset, or directly from four numbers. The stored values then
 * drive everything else: a six-point outline and four dimension lines for the description bitmap,
 * two mid-thickness segments placed around the centroid according to Orientation, a per-part
 * thickness list in the same order as those segments, a six-slot dimension array and the section
 * area.
 */
using System.Collections.Generic;
using System.Drawing;
using ModelInterface;
using ModelInterface.Shape;
using SharedResources;

namespace Entity.Shapes
{
	public class FemShapeAngle : FemShapeLBase, IFemapDimensions, IShapeAreaCalculated
	{
		public override Bitmap GetPicture
		{
			get
			{
				return global::Entity.Properties.Resources.StandardAngle;
			}
		}

		public override DaltedorShapeType DaltedorSectionType
		{
			get
			{
				return DaltedorShapeType.LBeam;
			}
		}

		public override SectionStiffenedType StiffenedType
		{
			get
			{
				return SectionStiffenedType.Unstiffened;
			}
		}

		/// <summary>
		/// Height, Width, ThicknessBottom and Thickness use slots 0, 1, 2 and 3 of FemDimensions,
		/// so the array must exist before any of these setters runs.
		/// </summary>
		public override double Height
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

		public override double Width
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

		public override double ThicknessBottom
		{
			get
			{
				return FemDimensions[2];
			}
			protected set
			{
				FemDimensions[2] = value;
			}
		}

		public override double Thickness
		{
			get
			{
				return FemDimensions[3];
			}
			protected set
			{
				FemDimensions[3] = value;
			}
		}

		public override ShapeType Type
		{
			get
			{
				return ShapeType.AngleSection;
			}
		}

		protected override void ParseDimensions(double[] vpval)
		{
			// The array is allocated first because the setters below write straight into it and
			// would otherwise hit a null array.
			FemDimensions = new double[4];
			// Slots 40, 41, 44 and 45 (plus DimOffset) are read and 42 and 43 are skipped, so
			// vpval needs at least 46 + DimOffset entries or an IndexOutOfRangeException is
			// thrown.
			Height = vpval[40 + DimOffset];
			Width = vpval[41 + DimOffset];
			ThicknessBottom = vpval[44 + DimOffset];
			Thickness = vpval[45 + DimOffset];
		}

		protected override void InitDimensionsNames()
		{
			// The names follow the slot order, so "t2" labels ThicknessBottom (slot 2) and "t1"
			// labels Thickness (slot 3).
			DimensionsNames = new string[4] { "h", "w", "t2", "t1" };
		}

		public FemShapeAngle(double[] vpval, bool endA)
			: base(vpval, endA)
		{
		}

		/// <summary>
		/// The argument order (thickness, thicknessBottom) is the reverse of the slot order. For
		/// example, new FemShapeAngle(100, 50, 5, 8) gives Thickness 5 and ThicknessBottom 8.
		/// </summary>
		public FemShapeAngle(double height, double width, double thickness, double thicknessBottom)
			: base("")
		{
			FemDimensions = new double[4]
			{
				height,
				width,
				thicknessBottom,
				thickness
			};
		}

		public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers, Font font)
		{
			// Thickness is passed as the vertical leg thickness and ThicknessBottom as the
			// horizontal leg thickness of the outline.
			List<PointF> shapePoints = GetShapePoints(Height, Width, Thickness, ThicknessBottom);
			// All coordinates are centred on the bounding box, matching GetShapePoints: width runs
			// along the top edge, height along the right edge, Thickness inward along the bottom
			// of the right leg, and ThicknessBottom down the left end of the top leg.
			List<DimensionsHolder> dimensions = new List<DimensionsHolder>
			{
				new DimensionsHolder(Width, DimensionsDrawer.TypeOfLine.HorizontalValueAtBottom, new PointF((float)((double)Width / 2.0), (float)((double)Height / 2.0)), new PointF((float)((double)(-Width) / 2.0), (float)((double)Height / 2.0))),
				new DimensionsHolder(Height, DimensionsDrawer.TypeOfLine.VerticalArrow, new PointF((float)((double)Width / 2.0), (float)((double)(-Height) / 2.0)), new PointF((float)((double)Width / 2.0), (float)((double)Height / 2.0))),
				new DimensionsHolder(Thickness, DimensionsDrawer.TypeOfLine.HorizontalInsideWithLines, new PointF((float)((double)Width / 2.0), (float)((double)(-Height) / 2.0)), new PointF((float)((double)Width / 2.0 - Thickness), (float)((double)(-Height) / 2.0))),
				new DimensionsHolder(ThicknessBottom, DimensionsDrawer.TypeOfLine.VerticalInside, new PointF((float)((double)(-Width) / 2.0), (float)((double)Height / 2.0 - ThicknessBottom)), new PointF((float)((double)(-Width) / 2.0), (float)((double)Height / 2.0)))
			};
			PolygonDrawer polygonDrawer = new PolygonDrawer();
			return polygonDrawer.GetBitmap(width, height, Width, Height, Orientation, IsNastranSection, dimensions, font, new List<PointF>[] { shapePoints });
		}

		/// <summary>
		/// The outline has a vertical leg on the right and a horizontal leg along the top, centred
		/// on the bounding box; with H 100, W 50, web 5 and flange 8 it runs (25,-50), (20,-50),
		/// (20,42), (-25,42), (-25,50), (25,50).
		/// </summary>
		private static List<PointF> GetShapePoints(double webHeight, double topFlangeWidth, double webThickness, double topFlangeThickness)
		{
			return new List<PointF>
			{
				new PointF((float)(topFlangeWidth / 2.0), (float)((0.0 - webHeight) / 2.0)),
				new PointF((float)(topFlangeWidth / 2.0 - webThickness), (float)((0.0 - webHeight) / 2.0)),
				new PointF((float)(topFlangeWidth / 2.0 - webThickness), (float)(webHeight / 2.0 - topFlangeThickness)),
				new PointF((float)((0.0 - topFlangeWidth) / 2.0), (float)(webHeight / 2.0 - topFlangeThickness)),
				new PointF((float)((0.0 - topFlangeWidth) / 2.0), (float)(webHeight / 2.0)),
				new PointF((float)(topFlangeWidth / 2.0), (float)(webHeight / 2.0))
			};
		}

		public override List<PointPair> GetPointPairs()
		{
			// Right and Left add the Y offset to x and the Z offset to y, while Up and Down swap
			// the two offsets.
			double dx = 0.0;
			double dy = 0.0;
			if (Orientation == OrientDirection.Right || Orientation == OrientDirection.Left)
			{
				dx += NeutralAxisOffsetY;
				dy += NeutralAxisOffsetZ;
			}
			else if (Orientation == OrientDirection.Up || Orientation == OrientDirection.Down)
			{
				dx += NeutralAxisOffsetZ;
				dy += NeutralAxisOffsetY;
			}
			// The three points are the far end of one leg, the corner and the far end of the other
			// leg, each half a thickness in from the outer faces. For Right with centroid (10,20),
			// H 100, W 50, Thickness 5, ThicknessBottom 8 and no offset, this gives (-7.5,80),
			// (-7.5,-16) and (40,-16). Left negates Right's centroid-relative terms, and Up and
			// Down use the Z centroid along x.
			Point3D bottomLeftPoint = null;
			Point3D middleLeftPoint = null;
			Point3D bottomRightPoint = null;
			if (Orientation == OrientDirection.Right)
			{
                bottomLeftPoint = new Point3D((0.0 - CalculateCentroidY()) + Thickness / 2.0 + dx, (0.0 - CalculateCentroidZ()) + Height + dy, 0.0);
                middleLeftPoint = new Point3D((0.0 - CalculateCentroidY()) + Thickness / 2.0 + dx, (0.0 - CalculateCentroidZ()) + ThicknessBottom / 2.0 + dy, 0.0);
				bottomRightPoint = new Point3D((0.0 - CalculateCentroidY()) + Width + dx, (0.0 - CalculateCentroidZ()) + ThicknessBottom / 2.0 + dy, 0.0);
			}
			else if (Orientation == OrientDirection.Left)
			{
				bottomLeftPoint = new Point3D(CalculateCentroidY() - Thickness / 2.0 + dx, CalculateCentroidZ() - Height + dy, 0.0);
				middleLeftPoint = new Point3D(CalculateCentroidY() - Thickness / 2.0 + dx, CalculateCentroidZ() - ThicknessBottom / 2.0 + dy, 0.0);
				bottomRightPoint = new Point3D(CalculateCentroidY() - Width + dx, CalculateCentroidZ() - ThicknessBottom / 2.0 + dy, 0.0);
			}
			else if (Orientation == OrientDirection.Up)
			{
                bottomLeftPoint = new Point3D(CalculateCentroidZ() - Thickness / 2.0 + dx, (0.0 - CalculateCentroidY()) + Height + dy, 0.0);
				middleLeftPoint = new Point3D(CalculateCentroidZ() - Thickness / 2.0 + dx, (0.0 - CalculateCentroidY()) + ThicknessBottom / 2.0 + dy, 0.0);
				bottomRightPoint = new Point3D(CalculateCentroidZ() - Width + dx, (0.0 - CalculateCentroidY()) + ThicknessBottom / 2.0 + dy, 0.0);
			}
			else if (Orientation == OrientDirection.Down)
			{
                bottomLeftPoint = new Point3D((0.0 - CalculateCentroidZ()) + Thickness / 2.0 + dx, CalculateCentroidY() - Height + dy, 0.0);
				middleLeftPoint = new Point3D((0.0 - CalculateCentroidZ()) + Thickness / 2.0 + dx, CalculateCentroidY() - ThicknessBottom / 2.0 + dy, 0.0);
				bottomRightPoint = new Point3D((0.0 - CalculateCentroidZ()) + Width + dx, CalculateCentroidY() - ThicknessBottom / 2.0 + dy, 0.0);
			}
			// Both segments share the corner point; the first runs along the leg of thickness
			// Thickness and the second along the leg of thickness ThicknessBottom.
			return new List<PointPair>
			{
				new PointPair(bottomLeftPoint, middleLeftPoint),
				new PointPair(middleLeftPoint, bottomRightPoint)
			};
		}

		public override List<double> GetThicknessesForEachPart()
		{
			// The order matches the segments from GetPointPairs: Thickness first, then
			// ThicknessBottom.
			return new List<double> { Thickness, ThicknessBottom };
		}

		public double[] GetDimensions()
		{
			// The layout mirrors the read indices in ParseDimensions, with zeros in the two
			// positions that correspond to the skipped slots 42 and 43.
			return new double[6] { Height, Width, 0.0, 0.0, ThicknessBottom, Thickness };
		}

		public double GetArea()
		{
			// Bounding rectangle minus the cut-away corner; with H 100, W 50, ThicknessBottom 8
			// and Thickness 5 this is 5000 - 92*45 = 860, which equals 100*5 + 45*8.
			return Height * Width - (Height - ThicknessBottom) * (Width - Thickness);
		}
	}
}
