/*
 * Models a closed box section and draws it as flat surfaces through an IShapeDrawer. The box has a
 * bottom plate and two side plates, a rail (web, flange and a small square block) at each top
 * corner, and two top plates that each slope 0.04 down to the middle. Its thirteen dimensions live
 * in FemDimensions behind setters that keep only positive values. CalculateShape records the
 * drawer's surface ids, draws the plates and then the left, right, top and bottom stiffeners with
 * one shared offset, and registers only the new surfaces under a property id. Save and LoadData
 * handle the top stiffener sizes and both IStiffener objects in one fixed order after the base
 * data.
 */
using Entity.Properties;
using ModelInterface.Shape;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Entity.Shapes
{
	/// <summary>
	/// Derived shapes can change the bottom row of stiffeners by overriding DrawStiffenersAtBottom
	/// and the description picture; the rest of the drawing is shared.
	/// </summary>
	public class FemShapeWithTowers4StiffenersAtBottom : FemShapeGeneral, IStiffenersData, IShapeBoxWithStiffeners
	{
		public override ShapeType Type
		{
			get { return ShapeType.BoxRail4BottomStiffener; }
		}

		public override Bitmap GetPicture
		{
			get { return Resources.ShapeWithRail4TopStiffeners; }
		}

		public override System.Drawing.Bitmap GetIcon
		{
			get { return Resources.ShapeWithRail4TopStiffenersIcon; }
		}

		/// <summary>
		/// Both constructors create these as I-type stiffeners, LoadData replaces them with
		/// whatever types it reads, and Clone and CopyData replace them with clones.
		/// </summary>
		public IStiffener HorizontalStiffener { get; set; }
		public IStiffener VerticalStiffener { get; set; }

		/// <summary>
		/// Every dimension setter stores only values greater than zero; zero or a negative value is
		/// ignored and the previous value stays, so assigning -1 to H after the default constructor
		/// leaves H at 2.0.
		/// </summary>
		public double H
		{
			get { return FemDimensions[0]; }
			set
			{
				if (value > 0) FemDimensions[0] = value;
			}
		}

		public double W
		{
			get { return FemDimensions[1]; }
			set
			{
				if (value > 0) FemDimensions[1] = value;
			}
		}

		public double RailFlangeWidth
		{
			get { return FemDimensions[2]; }
			set
			{
				if (value > 0) FemDimensions[2] = value;
			}
		}

		public double RailWebHeight
		{
			get { return FemDimensions[3]; }
			set
			{
				if (value > 0) FemDimensions[3] = value;
			}
		}

		public double RailWebThickness
		{
			get { return FemDimensions[4]; }
			set
			{
				if (value > 0) FemDimensions[4] = value;
			}
		}

		public double RailFlangeThickness
		{
			get { return FemDimensions[5]; }
			set
			{
				if (value > 0) FemDimensions[5] = value;
			}
		}

		public double Tbottom
		{
			get { return FemDimensions[6]; }
			set
			{
				if (value > 0) FemDimensions[6] = value;
			}
		}

		public double Ttop
		{
			get { return FemDimensions[7]; }
			set
			{
				if (value > 0) FemDimensions[7] = value;
			}
		}

		public double Tleft
		{
			get { return FemDimensions[8]; }
			set
			{
				if (value > 0) FemDimensions[8] = value;
			}
		}

		public double Tright
		{
			get { return FemDimensions[9]; }
			set
			{
				if (value > 0) FemDimensions[9] = value;
			}
		}

		public double TopStiffenerHeight
		{
			get { return FemDimensions[10]; }
			set
			{
				if (value > 0) FemDimensions[10] = value;
			}
		}

		/// <summary>
		/// The thickness is stored at index 12 and the width at index 11, which matches
		/// DimensionsNames, where Wst comes before T.
		/// </summary>
		public double TopStiffenerThickness
		{
			get { return FemDimensions[12]; }
			set
			{
				if (value > 0) FemDimensions[12] = value;
			}
		}

		public double TopStiffenerWidth
		{
			get { return FemDimensions[11]; }
			set
			{
				if (value > 0) FemDimensions[11] = value;
			}
		}

		/// <summary>
		/// The order is top, bottom, left, right, which is not the index order of FemDimensions.
		/// </summary>
		public override List<double> GetThicknessesForEachPart()
		{
			return new List<double> { Ttop, Tbottom, Tleft, Tright };
		}

		/// <summary>
		/// Entry i is the label for FemDimensions[i], so the two lists must stay in the same order.
		/// </summary>
		protected override void InitDimensionsNames()
		{
			DimensionsNames = new[]
			{
				SharedResources.Properties.Resources.Wind_Height, SharedResources.Properties.Resources.Report_Width, "Rail Flange Width (Rfw)", "Rail Web Height (Rwh)",
				"Rail Web Thickness (Rtw)", "Rail Flange Thickness (Rtf)", "Thickness bottom (Tb)",
				"Thickness Top (Tt)", "Thickness Left (Tl)", "Thickness Right (Tr)", "Top Stiffener Height (Hst)",
				"Top Stiffener Width (Wst)", "Top Stiffener Thickness (T)"
			};
		}

		/// <summary>
		/// The dimension array is allocated before any setter runs because the setters index into
		/// it; the defaults give a box 3.99 wide and 2.0 high.
		/// </summary>
		public FemShapeWithTowers4StiffenersAtBottom(IShapeDrawer drawer) : base("")
		{
			_drawer = drawer;
			HorizontalStiffener = new StiffenerI(drawer);
			VerticalStiffener = new StiffenerI(drawer);

			FemDimensions = new double[13];
			H = 2.0;
			W = 3.99;
			RailFlangeWidth = 0.3;
			RailWebHeight = 0.4;
			RailWebThickness = 0.0175;
			RailFlangeThickness = 0.033;
			Tbottom = 0.012;
			Ttop = 0.010;
			Tleft = 0.008;
			Tright = 0.008;
			TopStiffenerHeight = 0.15;
			TopStiffenerWidth = 0.075;
			TopStiffenerThickness = 0.009;
		}

		/// <summary>
		/// The array starts as zeros and the setters skip non-positive values, so any parameter
		/// that is zero or negative leaves its dimension at 0.
		/// </summary>
		public FemShapeWithTowers4StiffenersAtBottom(IShapeDrawer drawer, ShapeParametersWithTowers4Stiffeners parameters)
			: base("")
		{
			_drawer = drawer;

			HorizontalStiffener = new StiffenerI(drawer);
			VerticalStiffener = new StiffenerI(drawer);

			FemDimensions = new double[14];
			H = parameters.Height;
			W = parameters.Width;
			RailFlangeWidth = parameters.RailFlangeWidth;
			RailWebHeight = parameters.RailWebHeight;
			RailWebThickness = parameters.RailWebThickness;
			RailFlangeThickness = parameters.RailFlangeThickness;
			Tbottom = parameters.Tbottom;
			Ttop = parameters.Ttop;
			Tleft = parameters.Tleft;
			Tright = parameters.Tright;
			TopStiffenerHeight = parameters.TopStiffenerHeight;
			TopStiffenerWidth = parameters.TopStiffenerWidth;
			TopStiffenerThickness = parameters.TopStiffenerThickness;
		}

		/// <summary>
		/// The base data is written first, then the top stiffener thickness, the vertical
		/// stiffener's type as an int and its properties, the top stiffener height, the horizontal
		/// stiffener's type and properties, and last the top stiffener width; LoadData reads in
		/// exactly this order.
		/// </summary>
		public override bool Save(System.IO.BinaryWriter binaryWriter)
		{
			base.Save(binaryWriter);

			binaryWriter.Write(TopStiffenerThickness);

			binaryWriter.Write((int)VerticalStiffener.Type);
			foreach (var prop in VerticalStiffener.GetProperties)
			{
				binaryWriter.Write(prop);
			}

			binaryWriter.Write(TopStiffenerHeight);

			binaryWriter.Write((int)HorizontalStiffener.Type);
			foreach (var prop in HorizontalStiffener.GetProperties)
			{
				binaryWriter.Write(prop);
			}

			binaryWriter.Write(TopStiffenerWidth);

			return true;
		}

		/// <summary>
		/// Each stiffener is rebuilt from its stored type, and its property values are then read
		/// into the new object, so the number of doubles read for a stiffener depends on the
		/// property count of its type.
		/// </summary>
		public override bool LoadData(System.IO.BinaryReader binaryReader)
		{
			base.LoadData(binaryReader);

			TopStiffenerThickness = binaryReader.ReadDouble();

			var type1 = (StiffenersType)binaryReader.ReadInt32();
			var stf = ConvertEnumToIStiffener(type1, _drawer);
			VerticalStiffener = stf;
			for (var i = 0; i < VerticalStiffener.GetProperties.Length; i++)
			{
				VerticalStiffener.GetProperties[i] = binaryReader.ReadDouble();
			}

			TopStiffenerHeight = binaryReader.ReadDouble();

			var type2 = (StiffenersType)binaryReader.ReadInt32();
			var stf2 = ConvertEnumToIStiffener(type2, _drawer);
			HorizontalStiffener = stf2;
			for (var i = 0; i < HorizontalStiffener.GetProperties.Length; i++)
			{
				HorizontalStiffener.GetProperties[i] = binaryReader.ReadDouble();
			}

			// The width is read only if bytes remain, so data that ends after the horizontal
			// stiffener keeps the current width (0.075 after the default constructor).
			if (binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
			{
				TopStiffenerWidth = binaryReader.ReadDouble();
			}

			return true;
		}

		/// <summary>
		/// After the base clone, both stiffeners are replaced with the results of their own Clone
		/// calls, so the copy does not hold the original's stiffener references.
		/// </summary>
		public override object Clone()
		{
			var result = (FemShapeWithTowers4StiffenersAtBottom)base.Clone();
			result.HorizontalStiffener = HorizontalStiffener.Clone();
			result.VerticalStiffener = VerticalStiffener.Clone();
			return result;
		}

		private static IStiffener ConvertEnumToIStiffener(StiffenersType stiffener, IShapeDrawer drawer)
		{
			switch (stiffener)
			{
				case StiffenersType.ShapedLStiffener:
					return new StiffenerL(drawer);
				case StiffenersType.ShapedIStiffener:
					return new StiffenerI(drawer);
				case StiffenersType.ShapedTStiffener:
					return new StiffenerT(drawer);
				default:
					return null;
			}
		}

		/// <summary>
		/// Тут ведется расчет замены фигуры на осевые стержни для последующей работы с резервуаром из МКЭ тела
		/// </summary>
		public List<PointPair> GetPointPairs(Point3D center)
		{
			// Внешний прямоугольник
			var p1 = new Point3D(-Width / 2, -Height / 2, center.Z);
			var p2 = new Point3D(Width / 2, -Height / 2, center.Z);
			var p3 = new Point3D(Width / 2, Height / 2, center.Z);
			var p4 = new Point3D(-Width / 2, Height / 2, center.Z);

			// Only center.Z is used; the rectangle is centred on the origin in X and Y, and the
			// four pairs trace its edges from p1 to p4 and back to p1.
			var pointPairs = new List<PointPair>
			{
				new PointPair(p1, p2), new PointPair(p2, p3),
				new PointPair(p3, p4), new PointPair(p4, p1)
			};

			return pointPairs;
		}

		/// <summary>
		/// Each part is built as a four-corner outline around the origin, and Shift then mirrors
		/// and offsets every outline before drawing, so parts built at negative X end up on the
		/// positive side.
		/// </summary>
		private void DrawMainArea(double offsetX = 0, double offsetY = 0)
		{
			var lanWidth = 0.1;
			// нижняя пластина
			var botLin = new List<double[]>();
			botLin.Add(new[] { -W / 2, -H / 2, 0.0 });
			botLin.Add(new[] { W / 2, -H / 2, 0.0 });
			botLin.Add(new[] { W / 2, -H / 2 + Tbottom, 0.0 });
			botLin.Add(new[] { -W / 2, -H / 2 + Tbottom, 0.0 });

			// левая пластина нижняя составляющая
			var h = RailWebHeight - RailFlangeThickness;
			// Here h is RailWebHeight minus RailFlangeThickness, so the side plate stops h below
			// the top and the rail web fills the rest; with the defaults h = 0.4 - 0.033 = 0.367,
			// and the side plate runs from y = -1 to 0.633.
			var leftLin = new List<double[]>();
			leftLin.Add(new[] { -W / 2, -H / 2, 0.0 });
			leftLin.Add(new[] { -W / 2, H / 2 - h, 0.0 });
			leftLin.Add(new[] { -W / 2 - Tleft, H / 2 - h, 0.0 });
			leftLin.Add(new[] { -W / 2 - Tleft, -H / 2, 0.0 });

			// левая пластина стенка рельса
			var railLin = new List<double[]>();
			railLin.Add(new[] { -W / 2, H / 2, 0.0 });
			railLin.Add(new[] { -W / 2, H / 2 - h, 0.0 });
			railLin.Add(new[] { -W / 2 - RailWebThickness, H / 2 - h, 0.0 });
			railLin.Add(new[] { -W / 2 - RailWebThickness, H / 2, 0.0 });

			// левая пластина полка рельса
			var x4 = -W / 2 - RailWebThickness / 2;
			// x4 is the centre line of the rail web, and the flange of width RailFlangeWidth is
			// centred on it, so with the defaults the flange spans x = -2.15375 to -1.85375 before
			// Shift.
			var railFlangeTopLin = new List<double[]>();
			railFlangeTopLin.Add(new[] { x4 - RailFlangeWidth / 2, H / 2, 0.0 });
			railFlangeTopLin.Add(new[] { x4 - RailFlangeWidth / 2, H / 2 + RailFlangeThickness, 0.0 });
			railFlangeTopLin.Add(new[] { x4 + RailFlangeWidth / 2, H / 2 + RailFlangeThickness, 0.0 });
			railFlangeTopLin.Add(new[] { x4 + RailFlangeWidth / 2, H / 2, 0.0 });

			// левая пластина тросметка
			var y3 = H / 2 + RailFlangeThickness;
			// The square block, with sides of lanWidth, sits on the top face of the rail flange
			// and is centred on the web.
			var wireLin = new List<double[]>();
			wireLin.Add(new[] { x4 - lanWidth / 2, y3, 0.0 });
			wireLin.Add(new[] { x4 - lanWidth / 2, y3 + lanWidth, 0.0 });
			wireLin.Add(new[] { x4 + lanWidth / 2, y3 + lanWidth, 0.0 });
			wireLin.Add(new[] { x4 + lanWidth / 2, y3, 0.0 });

			// левая пластина верхняя составляющая
			var outerTopLin = new List<double[]>();
			// The top plate starts at the inner edge of the flange at H/2 and ends at x = 0,
			// lowered by 0.04, which gives a sloped plate of thickness Ttop; DrawStiffenersAtTop
			// uses the same 0.04 drop to find its slope angle.
			outerTopLin.Add(new[] { x4 + RailFlangeWidth / 2, H / 2, 0.0 });
			outerTopLin.Add(new[] { x4 + RailFlangeWidth / 2, H / 2 + Ttop, 0.0 });
			outerTopLin.Add(new[] { 0.0, H / 2 + Ttop - 0.04, 0.0 });
			outerTopLin.Add(new[] { 0.0, H / 2 - 0.04, 0.0 });


			// правая пластина
			var rightLin = new List<double[]>();
			rightLin.Add(new[] { W / 2, -H / 2, 0.0 });
			rightLin.Add(new[] { W / 2, H / 2 - h, 0.0 });
			rightLin.Add(new[] { W / 2 + Tright, H / 2 - h, 0.0 });
			rightLin.Add(new[] { W / 2 + Tright, -H / 2, 0.0 });

			// The right side repeats the left-side outlines with the X signs reversed and Tright
			// in place of Tleft.
			var railRightLin = new List<double[]>();
			railRightLin.Add(new[] { W / 2, H / 2, 0.0 });
			railRightLin.Add(new[] { W / 2, H / 2 - h, 0.0 });
			railRightLin.Add(new[] { W / 2 + RailWebThickness, H / 2 - h, 0.0 });
			railRightLin.Add(new[] { W / 2 + RailWebThickness, H / 2, 0.0 });

			// правая пластина полка рельса
			var x5 = W / 2 + RailWebThickness / 2;
			var railFlangeTopLinRightLin = new List<double[]>();
			railFlangeTopLinRightLin.Add(new[] { x5 - RailFlangeWidth / 2, H / 2, 0.0 });
			railFlangeTopLinRightLin.Add(new[] { x5 - RailFlangeWidth / 2, H / 2 + RailFlangeThickness, 0.0 });
			railFlangeTopLinRightLin.Add(new[] { x5 + RailFlangeWidth / 2, H / 2 + RailFlangeThickness, 0.0 });
			railFlangeTopLinRightLin.Add(new[] { x5 + RailFlangeWidth / 2, H / 2, 0.0 });

			// правая пластина тросметка
			var wireLinRight = new List<double[]>();
			wireLinRight.Add(new[] { x5 - lanWidth / 2, y3, 0.0 });
			wireLinRight.Add(new[] { x5 - lanWidth / 2, y3 + lanWidth, 0.0 });
			wireLinRight.Add(new[] { x5 + lanWidth / 2, y3 + lanWidth, 0.0 });
			wireLinRight.Add(new[] { x5 + lanWidth / 2, y3, 0.0 });

			var outerTopLin1 = new List<double[]>();
			outerTopLin1.Add(new[] { x5 - RailFlangeWidth / 2, H / 2, 0.0 });
			outerTopLin1.Add(new[] { x5 - RailFlangeWidth / 2, H / 2 + Ttop, 0.0 });
			outerTopLin1.Add(new[] { 0.0, H / 2 + Ttop - 0.04, 0.0 });
			outerTopLin1.Add(new[] { 0.0, H / 2 - 0.04, 0.0 });

			// Every outline must pass through Shift before it is drawn so that all parts share the
			// offset returned for the property.
			botLin = Shift(botLin, offsetX, offsetY);
			leftLin = Shift(leftLin, offsetX, offsetY);
			railLin = Shift(railLin, offsetX, offsetY);
			railFlangeTopLin = Shift(railFlangeTopLin, offsetX, offsetY);
			wireLin = Shift(wireLin, offsetX, offsetY);
			outerTopLin = Shift(outerTopLin, offsetX, offsetY);
			rightLin = Shift(rightLin, offsetX, offsetY);
			railRightLin = Shift(railRightLin, offsetX, offsetY);
			railFlangeTopLinRightLin = Shift(railFlangeTopLinRightLin, offsetX, offsetY);
			wireLinRight = Shift(wireLinRight, offsetX, offsetY);
			outerTopLin1 = Shift(outerTopLin1, offsetX, offsetY);

			_drawer.DrawSurface(botLin);
			_drawer.DrawSurface(leftLin);
			_drawer.DrawSurface(railLin);
			_drawer.DrawSurface(railFlangeTopLin);
			_drawer.DrawSurface(wireLin);
			_drawer.DrawSurface(outerTopLin);

			_drawer.DrawSurface(rightLin);
			_drawer.DrawSurface(railRightLin);
			_drawer.DrawSurface(railFlangeTopLinRightLin);
			_drawer.DrawSurface(wireLinRight);
			_drawer.DrawSurface(outerTopLin1);
		}

		/// <summary>
		/// Returns new lists in which X is negated and then offset, Y is offset and Z is unchanged;
		/// for example, (-1.995, -1, 0) with offsets (10, 5) becomes (11.995, 4, 0).
		/// </summary>
		private List<double[]> Shift(List<double[]> data, double offsetX, double offsetY)
		{
			return data.Select(d => new[] { -d[0] + offsetX, d[1] + offsetY, d[2] }).ToList();
		}

		/// <summary>
		/// Four stiffeners of fixed size, not taken from the dimensions, stand on the inner face of
		/// the bottom plate at each fifth of W; with W = 3.99 they are at x = -1.197, -0.399, 0.399
		/// and 1.197, the first two passing true for the flag and the last two false.
		/// </summary>
		protected virtual void DrawStiffenersAtBottom(double offsetX = 0, double offsetY = 0)
		{
			var x = W / 5;

			var stiffener = new StiffenerL(_drawer)
			{
				H = 0.075,
				W = 0.15,
				Thickness = 0.009
			};

			stiffener.DrawStiffener(-W / 2 + x, -H / 2 + Tbottom, OrientDirection.Up, true, offsetX, offsetY);
			stiffener.DrawStiffener(-W / 2 + x * 2, -H / 2 + Tbottom, OrientDirection.Up, true, offsetX, offsetY);
			stiffener.DrawStiffener(-W / 2 + x * 3, -H / 2 + Tbottom, OrientDirection.Up, false, offsetX, offsetY);
			stiffener.DrawStiffener(-W / 2 + x * 4, -H / 2 + Tbottom, OrientDirection.Up, false, offsetX, offsetY);
		}

		private void DrawStiffenersAtTop(double offsetX = 0, double offsetY = 0)
		{
			// x is the inner edge of the left rail flange, and the angle is the slope of the top
			// plate, whose 0.04 drop runs from that edge to x = 0; with the defaults x = -1.85375
			// and the angle is about 0.0216 rad.
			var x = -W / 2 - RailWebThickness / 2 + RailFlangeWidth / 2;
			var distance = Math.Sqrt(Math.Pow(x, 2) + Math.Pow(0.04, 2));
			var cos = Math.Abs(x) / distance;
			var angle = Math.Acos(cos);

			// The stiffener's W takes TopStiffenerHeight and its H takes TopStiffenerWidth.
			var stiffener = new StiffenerL(_drawer)
			{
				W = TopStiffenerHeight,
				H = TopStiffenerWidth,
				Thickness = TopStiffenerThickness
			};

			var dx = W / 7;

			double nX, nY;

			// RotatePoint receives the flange edge, a point 1, 2 or 3 times dx = W/7 along y = H/2
			// (less half the flange width), and the slope angle, and each stiffener is drawn at
			// the result with that angle; the right side uses the mirrored edge and the opposite
			// angle.
			RotatePoint(x, H / 2, x + dx - RailFlangeWidth / 2, H / 2, out nX, out nY, -angle);
			stiffener.DrawStiffener(nX, nY, -angle, OrientDirection.Down, offsetX, offsetY);
			RotatePoint(x, H / 2, x + dx * 2 - RailFlangeWidth / 2, H / 2, out nX, out nY, -angle);
			stiffener.DrawStiffener(nX, nY, -angle, OrientDirection.Down, false, offsetX, offsetY);
			RotatePoint(x, H / 2, x + dx * 3 - RailFlangeWidth / 2, H / 2, out nX, out nY, -angle);
			stiffener.DrawStiffener(nX, nY, -angle, OrientDirection.Down, false, offsetX, offsetY);


			x = W / 2 + RailWebThickness / 2 - RailFlangeWidth / 2;
			RotatePoint(x, H / 2, x - dx + RailFlangeWidth / 2, H / 2, out nX, out nY, angle);
			stiffener.DrawStiffener(nX, nY, angle, OrientDirection.Down, false, offsetX, offsetY);
			RotatePoint(x, H / 2, x - dx * 2 + RailFlangeWidth / 2, H / 2, out nX, out nY, angle);
			stiffener.DrawStiffener(nX, nY, angle, OrientDirection.Down, offsetX, offsetY);
			RotatePoint(x, H / 2, x - dx * 3 + RailFlangeWidth / 2, H / 2, out nX, out nY, angle);
			stiffener.DrawStiffener(nX, nY, angle, OrientDirection.Down, offsetX, offsetY);
		}

		/// <summary>
		/// Three stiffeners are placed at x = W/2, pointing Left, at y = H/2 - H/4, H/2 - H/2 and
		/// H/2 - 3H/4 (0.5, 0 and -0.5 for H = 2); the top one uses the larger 0.15 by 0.075 by
		/// 0.009 size and the other two use 0.1 by 0.05 by 0.006.
		/// </summary>
		private void DrawStiffenersAtLeft(double offsetX = 0, double offsetY = 0)
		{
			var y = H / 4;
			var stiffener1 = new StiffenerL(_drawer)
			{
				H = 0.075,
				W = 0.15,
				Thickness = 0.009
			};
			stiffener1.DrawStiffener(W / 2, H / 2 - y, OrientDirection.Left, false, offsetX, offsetY);

			var stiffener = new StiffenerL(_drawer)
			{
				H = 0.05,
				W = 0.1,
				Thickness = 0.006
			};

			stiffener.DrawStiffener(W / 2, H / 2 - y * 2, OrientDirection.Left, false, offsetX, offsetY);
			stiffener.DrawStiffener(W / 2, H / 2 - y * 3, OrientDirection.Left, true, offsetX, offsetY);
		}

		/// <summary>
		/// Uses the same heights and sizes as the left set, but places them at x = -W/2, pointing
		/// Right, with the true and false flags reversed.
		/// </summary>
		private void DrawStiffenersAtRight(double offsetX = 0, double offsetY = 0)
		{
			var y = H / 4;
			var stiffener1 = new StiffenerL(_drawer)
			{
				H = 0.075,
				W = 0.15,
				Thickness = 0.009
			};
			stiffener1.DrawStiffener(-W / 2, H / 2 - y, OrientDirection.Right, true, offsetX, offsetY);

			var stiffener = new StiffenerL(_drawer)
			{
				H = 0.05,
				W = 0.1,
				Thickness = 0.006
			};

			stiffener.DrawStiffener(-W / 2, H / 2 - y * 2, OrientDirection.Right, true, offsetX, offsetY);
			stiffener.DrawStiffener(-W / 2, H / 2 - y * 3, OrientDirection.Right, false, offsetX, offsetY);
		}

		/// <summary>
		/// The surface ids taken before drawing are removed from those taken after, so only
		/// surfaces created here are registered for propertyId; any exception while drawing returns
		/// false before anything is registered or its properties are read.
		/// </summary>
		public override bool CalculateShape(int propertyId, string description)
		{
			var before = _drawer.GetAllSurfaceIds();
			var offset = GetOffsetXy(propertyId, _drawer);
			var offsetX = offset[0];
			var offsetY = offset[1];

			_drawer.SetWorkPlaneXy();
			try
			{
				DrawMainArea(offsetX, offsetY);
				DrawStiffenersAtLeft(offsetX, offsetY);
				DrawStiffenersAtRight(offsetX, offsetY);
				DrawStiffenersAtTop(offsetX, offsetY);
				DrawStiffenersAtBottom(offsetX, offsetY);
			}
			catch (Exception)
			{
				return false;
			}

			var after = _drawer.GetAllSurfaceIds();
			var parts = after.Except(before);

			// сохранить номер каждой литерии
			_drawer.CreateNewShapeForProperty(propertyId, parts.ToList(), description, false);

			// считать данные
			GetProperties(propertyId, _drawer);

			return true;
		}

		/// <summary>
		/// This is virtual so that the nine-stiffener shape can supply its own picture.
		/// </summary>
		public virtual Bitmap StiffenersDescriptionPicture => Resources.ShapeWithRail4TopStiffeners_Additional;

		/// <summary>
		/// A new array is built on every read: the larger side and bottom stiffener size, the
		/// smaller side size, and the top size taken from the current dimensions.
		/// </summary>
		public IStiffener[] Stiffeners => new IStiffener[]
		{
			new StiffenerL(_drawer, 0.15, 0.075, 0.009),
			new StiffenerL(_drawer, 0.1, 0.05, 0.006),
			new StiffenerL(_drawer,TopStiffenerWidth,TopStiffenerHeight, TopStiffenerThickness)
		};

		/// <summary>
		/// The stiffeners are cloned from the source only when it is this type or derived from it;
		/// otherwise only the base data is copied.
		/// </summary>
		public override void CopyData(IShape shape)
		{
			base.CopyData(shape);
			var sh = shape as FemShapeWithTowers4StiffenersAtBottom;
			if (sh != null)
			{
				HorizontalStiffener = sh.HorizontalStiffener.Clone();
				VerticalStiffener = sh.VerticalStiffener.Clone();
			}
		}
	}

	/// <summary>
	/// Holds the thirteen dimensions that the second constructor assigns, and the positive-only
	/// setter rule still applies when they are assigned.
	/// </summary>
	public struct ShapeParametersWithTowers4Stiffeners
	{
		public double Height { get; set; }
		public double Width { get; set; }
		public double RailFlangeWidth { get; set; }
		public double RailWebHeight { get; set; }
		public double RailWebThickness { get; set; }
		public double RailFlangeThickness { get; set; }
		public double Tbottom { get; set; }
		public double Ttop { get; set; }
		public double Tleft { get; set; }
		public double Tright { get; set; }
		public double TopStiffenerHeight { get; set; }
		public double TopStiffenerWidth { get; set; }
		public double TopStiffenerThickness { get; set; }
	}
}
