using System;
using System.Collections.Generic;
using System.Drawing;
using ModelInterface;
using ModelInterface.Shape;
using SharedResources;

namespace Entity.Shapes
{
	/// <summary>
	/// Channel section with flanges of independent width and thickness. The web thickness is stored
	/// at index 4 and the bottom flange thickness at index 5.
	/// </summary>
	public class FemShapeChannel : FemShapeChannelBase, IFemapDimensions, IShapeAreaCalculated
	{
		public override Bitmap GetPicture
		{
			get
			{
				return global::Entity.Properties.Resources.StandardChannel;
			}
		}

		public override DaltedorShapeType DaltedorSectionType
		{
			get
			{
				return DaltedorShapeType.CBeam;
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
		/// WebHeight is an alias for Height. Both write FemDimensions[0].
		/// </summary>
		public override double WebHeight
		{
			get
			{
				return Height;
			}
			protected set
			{
				Height = value;
			}
		}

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

		/// <summary>
		/// The bounding width, taken from the wider flange. It has no setter.
		/// </summary>
		public override double Width
		{
			get
			{
				return (BottomFlangeWidth > TopFlangeWidth) ? BottomFlangeWidth : TopFlangeWidth;
			}
		}

		public override double TopFlangeWidth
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

		public override double BottomFlangeWidth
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

		public override double TopFlangeThickness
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

		public override double BottomFlangeThickness
		{
			get
			{
				return FemDimensions[5];
			}
			protected set
			{
				FemDimensions[5] = value;
			}
		}

		public override double WebThickness
		{
			get
			{
				return FemDimensions[4];
			}
			protected set
			{
				FemDimensions[4] = value;
			}
		}

		public override bool IsZAxisAlongWeb()
		{
			return IsOrientationHorizontal();
		}

		public override ShapeType Type
		{
			get
			{
				return ShapeType.ChannelSection;
			}
		}

		/// <summary>
		/// Slots 40 to 45 map in this order: h, top width, bottom width, top thickness, bottom
		/// thickness, web thickness. Storage puts the web at index 4 and the bottom flange at index
		/// 5.
		/// </summary>
		protected override void ParseDimensions(double[] vpval)
		{
			FemDimensions = new double[6];
			Height = vpval[40 + DimOffset];
			TopFlangeWidth = vpval[41 + DimOffset];
			BottomFlangeWidth = vpval[42 + DimOffset];
			TopFlangeThickness = vpval[43 + DimOffset];
			BottomFlangeThickness = vpval[44 + DimOffset];
			WebThickness = vpval[45 + DimOffset];
		}

		protected override void InitDimensionsNames()
		{
			DimensionsNames = new string[6] { "h", "wt", "wb", "tf2", "tw", "tf1" };
		}

		public FemShapeChannel(ShapeParametersChannel parameters)
			: base("")
		{
			FemDimensions = new double[6];
			WebHeight = parameters.Height;
			TopFlangeWidth = parameters.WidthTop;
			BottomFlangeWidth = parameters.WidthBottom;
			WebThickness = parameters.Thickness;
			TopFlangeThickness = parameters.ThicknessTop;
			BottomFlangeThickness = parameters.ThicknessBottom;
		}

		public FemShapeChannel(double[] vpval, bool endA)
			: base(vpval, endA)
		{
		}

		public FemShapeChannel(double height, double widthTop, double widthBottom, double thicknessWeb, double thicknessTop, double thicknessBottom)
			: base("")
		{
			FemDimensions = new double[6];
			WebHeight = height;
			TopFlangeWidth = widthTop;
			BottomFlangeWidth = widthBottom;
			WebThickness = thicknessWeb;
			TopFlangeThickness = thicknessTop;
			BottomFlangeThickness = thicknessBottom;
		}

		public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers, Font font)
		{
			List<PointF> shapePoints = GetShapePoints(WebHeight, TopFlangeWidth, BottomFlangeWidth, WebThickness, TopFlangeThickness, BottomFlangeThickness);
			// The drawing box uses the wider flange. The narrower flange is shifted so that both
			// flanges are flush with the web at x = +num/2.
			double num = Math.Max(TopFlangeWidth, BottomFlangeWidth);
			double num2 = (num - BottomFlangeWidth) / 2.0;
			double num3 = (num - TopFlangeWidth) / 2.0;
			List<DimensionsHolder> dimensions = new List<DimensionsHolder>
			{
				new DimensionsHolder(TopFlangeWidth, DimensionsDrawer.TypeOfLine.HorizontalValueAtTop, new PointF((float)(num / 2.0), (float)((0.0 - WebHeight) / 2.0)), new PointF((float)((0.0 - TopFlangeWidth) / 2.0 + num3), (float)((0.0 - WebHeight) / 2.0))),
				new DimensionsHolder(BottomFlangeWidth, DimensionsDrawer.TypeOfLine.HorizontalValueAtBottom, new PointF((float)(num / 2.0), (float)(WebHeight / 2.0)), new PointF((float)((0.0 - BottomFlangeWidth) / 2.0 + num2), (float)(WebHeight / 2.0))),
				new DimensionsHolder(WebHeight, DimensionsDrawer.TypeOfLine.VerticalArrow, new PointF((float)(num / 2.0), (float)((0.0 - WebHeight) / 2.0)), new PointF((float)(num / 2.0), (float)(WebHeight / 2.0))),
				new DimensionsHolder(Thickness, DimensionsDrawer.TypeOfLine.HorizontalInside, new PointF((float)(num / 2.0), (float)((0.0 - WebHeight) / 2.0)), new PointF((float)(num / 2.0 - Thickness), (float)((0.0 - WebHeight) / 2.0))),
				new DimensionsHolder(TopFlangeThickness, DimensionsDrawer.TypeOfLine.VerticalInside, new PointF((float)((0.0 - TopFlangeWidth) / 2.0 + num3), (float)((0.0 - WebHeight) / 2.0)), new PointF((float)((0.0 - TopFlangeWidth) / 2.0 + num3), (float)((0.0 - WebHeight) / 2.0 + TopFlangeThickness))),
				new DimensionsHolder(BottomFlangeThickness, DimensionsDrawer.TypeOfLine.VerticalInside, new PointF((float)((0.0 - BottomFlangeWidth) / 2.0 + num2), (float)(WebHeight / 2.0 - BottomFlangeThickness)), new PointF((float)((0.0 - BottomFlangeWidth) / 2.0 + num2), (float)(WebHeight / 2.0)))
			};
			PolygonDrawer polygonDrawer = new PolygonDrawer();
			return polygonDrawer.GetBitmap(width, height, Width, Height, Orientation, IsNastranSection, dimensions, font, new List<PointF>[] { shapePoints });
		}

		/// <summary>
		/// Eight corners of the C outline. Each flange's free end sits at num/2 minus its own
		/// width. For example, with widths 10 and 6 (num 10), the top flange starts at -5 and the
		/// bottom at 5 - 6 = -1.
		/// </summary>
		private List<PointF> GetShapePoints(double webHeight, double topFlangeWidth, double bottomFlangeWidth, double webThickness, double topFlangeThickness, double bottomFlangeThickness)
		{
			List<PointF> list = new List<PointF>();
			double num = Math.Max(topFlangeWidth, bottomFlangeWidth);
			double num2 = (num - topFlangeWidth) / 2.0;
			double num3 = (num - bottomFlangeWidth) / 2.0;
			list.Add(new PointF((float)((0.0 - topFlangeWidth) / 2.0 + num2), (float)((0.0 - webHeight) / 2.0 + topFlangeThickness)));
			list.Add(new PointF((float)(num / 2.0 - webThickness), (float)((0.0 - webHeight) / 2.0 + topFlangeThickness)));
			list.Add(new PointF((float)(num / 2.0 - webThickness), (float)(webHeight / 2.0 - bottomFlangeThickness)));
			list.Add(new PointF((float)((0.0 - bottomFlangeWidth) / 2.0 + num3), (float)(webHeight / 2.0 - bottomFlangeThickness)));
			list.Add(new PointF((float)((0.0 - bottomFlangeWidth) / 2.0 + num3), (float)(webHeight / 2.0)));
			list.Add(new PointF((float)(num / 2.0), (float)(webHeight / 2.0)));
			list.Add(new PointF((float)(num / 2.0), (float)((0.0 - webHeight) / 2.0)));
			list.Add(new PointF((float)((0.0 - topFlangeWidth) / 2.0 + num2), (float)((0.0 - webHeight) / 2.0)));
			return list;
		}

		/// <summary>
		/// Mid-thickness lines for top flange, web and bottom flange, relative to the centroid. The
		/// three pairs share their inner points. The offsets are taken as absolute values except
		/// for ZUp, where their sign is kept.
		/// </summary>
		public override List<PointPair> GetPointPairs()
		{
			double dx = 0.0;
			double dy = 0.0;
			if (Orientation == OrientDirection.Right)
			{
                dx += Math.Abs(NeutralAxisOffsetY);
                dy += Math.Abs(NeutralAxisOffsetZ);
            }
            else if (Orientation == OrientDirection.Left)
			{
                dx += Math.Abs(NeutralAxisOffsetY);
                dy += Math.Abs(NeutralAxisOffsetZ);
            }
            else if (Orientation == OrientDirection.Up)
			{
				dx += NeutralAxisOffsetZ;
				dy += NeutralAxisOffsetY;
			}
			else if (Orientation == OrientDirection.Down)
			{
                dx += Math.Abs(NeutralAxisOffsetZ);
                dy += Math.Abs(NeutralAxisOffsetY);
            }
            Point3D topFlangeLeftPoint = null;
			Point3D webTopPoint = null;
			Point3D bottomRightPoint = null;
			Point3D bottomFlangeRightPoint = null;
			if (Orientation == OrientDirection.Right)
			{
				topFlangeLeftPoint = new Point3D((0.0 - CalculateCentroidY()) + TopFlangeWidth + dx, (0.0 - CalculateCentroidZ()) + Height - TopFlangeThickness / 2.0 + dy, 0.0);
				webTopPoint = new Point3D((0.0 - CalculateCentroidY()) + Thickness / 2.0 + dx, (0.0 - CalculateCentroidZ()) + Height - TopFlangeThickness / 2.0 + dy, 0.0);
				bottomRightPoint = new Point3D((0.0 - CalculateCentroidY()) + Thickness / 2.0 + dx, (0.0 - CalculateCentroidZ()) + BottomFlangeThickness / 2.0 + dy, 0.0);
				bottomFlangeRightPoint = new Point3D((0.0 - CalculateCentroidY()) + BottomFlangeWidth + dx, (0.0 - CalculateCentroidZ()) + BottomFlangeThickness / 2.0 + dy, 0.0);
			}
			else if (Orientation == OrientDirection.Left)
			{
				topFlangeLeftPoint = new Point3D(CalculateCentroidY() - TopFlangeWidth + dx, CalculateCentroidZ() - Height + TopFlangeThickness / 2.0 + dy, 0.0);
				webTopPoint = new Point3D(CalculateCentroidY() - Thickness / 2.0 + dx, CalculateCentroidZ() - Height + TopFlangeThickness / 2.0 + dy, 0.0);
				bottomRightPoint = new Point3D(CalculateCentroidY() - Thickness / 2.0 + dx, CalculateCentroidZ() - BottomFlangeThickness / 2.0 + dy, 0.0);
				bottomFlangeRightPoint = new Point3D(CalculateCentroidY() - BottomFlangeWidth + dx, CalculateCentroidZ() - BottomFlangeThickness / 2.0 + dy, 0.0);
			}
			else if (Orientation == OrientDirection.Up)
			{
				topFlangeLeftPoint = new Point3D(CalculateCentroidZ() - TopFlangeWidth + dx, (0.0 - CalculateCentroidY()) + Height - TopFlangeThickness / 2.0 + dy, 0.0);
				webTopPoint = new Point3D(CalculateCentroidZ() - Thickness / 2.0 + dx, (0.0 - CalculateCentroidY()) + Height - TopFlangeThickness / 2.0 + dy, 0.0);
				bottomRightPoint = new Point3D(CalculateCentroidZ() - Thickness / 2.0 + dx, (0.0 - CalculateCentroidY()) + BottomFlangeThickness / 2.0 + dy, 0.0);
				bottomFlangeRightPoint = new Point3D(CalculateCentroidZ() - BottomFlangeWidth + dx, (0.0 - CalculateCentroidY()) + BottomFlangeThickness / 2.0 + dy, 0.0);
			}
			else if (Orientation == OrientDirection.Down)
			{
				// For ZDown the vertical offset is subtracted, whereas the other orientations add
				// it.
				topFlangeLeftPoint = new Point3D((0.0 - CalculateCentroidZ()) + TopFlangeWidth + dx, CalculateCentroidY() - Height + TopFlangeThickness / 2.0 - dy, 0.0);
				webTopPoint = new Point3D((0.0 - CalculateCentroidZ()) + Thickness / 2.0 + dx, CalculateCentroidY() - Height + TopFlangeThickness / 2.0 - dy, 0.0);
				bottomRightPoint = new Point3D((0.0 - CalculateCentroidZ()) + Thickness / 2.0 + dx, CalculateCentroidY() - BottomFlangeThickness / 2.0 - dy, 0.0);
				bottomFlangeRightPoint = new Point3D((0.0 - CalculateCentroidZ()) + BottomFlangeWidth + dx, CalculateCentroidY() - BottomFlangeThickness / 2.0 - dy, 0.0);
			}
			return new List<PointPair>
			{
				new PointPair(topFlangeLeftPoint, webTopPoint),
				new PointPair(webTopPoint, bottomRightPoint),
				new PointPair(bottomRightPoint, bottomFlangeRightPoint)
			};
		}

		public override List<double> GetThicknessesForEachPart()
		{
			return new List<double> { TopFlangeThickness, WebThickness, BottomFlangeThickness };
		}

		/// <summary>
		/// The same layout as the value array read by ParseDimensions, not the FemDimensions
		/// storage order.
		/// </summary>
		public double[] GetDimensions()
		{
			return new double[6] { Height, TopFlangeWidth, BottomFlangeWidth, TopFlangeThickness, BottomFlangeThickness, WebThickness };
		}

		/// <summary>
		/// Clear web height between the flanges times the web thickness, plus each full flange. For
		/// example, h=10, tf=1 and 1, tw=0.5, widths 6 and 4 give 8*0.5 + 6 + 4 = 14.
		/// </summary>
		public double GetArea()
		{
			return (Height - TopFlangeThickness - BottomFlangeThickness) * WebThickness + TopFlangeWidth * TopFlangeThickness + BottomFlangeWidth * BottomFlangeThickness;
		}
	}
}
