/*
 * Models a panel built from four rails (top, bottom, left, right) with a row of stiffeners along
 * the inner side of each rail, and draws it as surfaces through an injected drawer. All twelve
 * sizes and counts live in FemDimensions by fixed index, from 0 for the height to 11 for the
 * bottom count. The named properties, the spacings, the drawing and the serialization all read
 * from that array. CalculateShape draws the rails and then the four stiffener rows, collects the
 * surface ids that appeared while drawing, and registers them under one property id. Save and
 * LoadData handle the stiffener counts, profile types and profile values after the base data, in
 * the same fixed order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using ModelInterface.Shape;

namespace Entity.Shapes
{
	/// <summary>
	/// Форма щита с ребрами жесткости
	/// </summary>
	public class FemShapeWithStiffeners : FemShapeGeneral, IShapeWithStiffener, IShapeBoxWithStiffeners
	{
		#region ShapeType
		/// <summary>
		/// Тип формы
		/// </summary>
		public override ShapeType Type => ShapeType.DaltedorBoxWithStiffeners;
		#endregion // ShapeType

		#region Picture
		/// <summary>
		/// Изображение формы
		/// </summary>
		public override Bitmap GetPicture => Properties.Resources.ShapeWithStiffeners;
		#endregion // Picture

		#region IconPicture
		/// <summary>
		/// Иконка формы
		/// </summary>
		public override Bitmap GetIcon => Properties.Resources.ShapeWithStiffenersIcon;
		#endregion // IconPicture

		#region Properties
		#region HorizontalStiffener
		/// <summary>
		/// Горизонтальное ребро жесткости
		/// </summary>
		public IStiffener HorizontalStiffener { get; set; }
		#endregion // HorizontalStiffener

		#region VerticalStiffener
		/// <summary>
		/// Вертикальное ребро жесткости
		/// </summary>
		public IStiffener VerticalStiffener { get; set; }
		#endregion // VerticalStiffener

		/// <summary>
		/// Высота щита
		/// </summary>
		public double H { get { return FemDimensions[0]; } set { if (value > 0) { FemDimensions[0] = value; } } }

		/// <summary>
		/// Ширина верхнего рельса
		/// </summary>
		public double WTop { get { return FemDimensions[1]; } set { if (value > 0) { FemDimensions[1] = value; } } }

		/// <summary>
		/// Ширина нижнего рельса
		/// </summary>
		public double WBottom { get { return FemDimensions[2]; } set { if (value > 0) { FemDimensions[2] = value; } } }

		/// <summary>
		/// Смещение верхнего и нижнего рельсов щита влево-вправо
		/// </summary>
		public double C { get { return FemDimensions[3]; } set { if (value > 0) { FemDimensions[3] = value; } } }

		/// <summary>
		/// Толщина нижнего рельса
		/// </summary>
		public double Tbottom { get { return FemDimensions[4]; } set { if (value > 0) { FemDimensions[4] = value; } } }

		/// <summary>
		/// Толщина верхнего рельса
		/// </summary>
		public double Ttop { get { return FemDimensions[5]; } set { if (value > 0) { FemDimensions[5] = value; } } }

		/// <summary>
		/// Толщина левого рельса
		/// </summary>
		public double Tleft { get { return FemDimensions[6]; } set { if (value > 0) { FemDimensions[6] = value; } } }

		/// <summary>
		/// Толщина правого рельса
		/// </summary>
		public double Tright { get { return FemDimensions[7]; } set { if (value > 0) { FemDimensions[7] = value; } } }

		/// <summary>
		/// Количество горизонтальных ребер слева
		/// </summary>
		public double StiffenerLeftCount { get { return FemDimensions[8]; } set { if (value > 0) { FemDimensions[8] = value; } } }

		/// <summary>
		/// Количество вертикальных ребер сверху
		/// </summary>
		public double StiffenerTopCount { get { return FemDimensions[9]; } set { if (value > 0) { FemDimensions[9] = value; } } }

		/// <summary>
		/// Количество горизонтальных ребер справа
		/// </summary>
		public double StiffenerRightCount
		{
			// Returns 0 instead of indexing when FemDimensions holds fewer than 11 entries, so a
			// shorter array reads as no right stiffeners. Like the other setters, the setter
			// ignores values that are not positive.
			get { return FemDimensions.Length < 11 ? 0 : FemDimensions[10]; }
			set { if (value > 0 & DimensionsArray.Length > 10) { FemDimensions[10] = value; } }
		}

		/// <summary>
		/// Количество вертикальных ребер снизу
		/// </summary>
		public double StiffenerBottomCount
		{
			// Index 11 has the same guard: with fewer than 12 entries the bottom count reads as 0
			// and the bottom row draws nothing.
			get { return FemDimensions.Length < 12 ? 0 : FemDimensions[11]; }
			set { if (value > 0 & DimensionsArray.Length > 11) { FemDimensions[11] = value; } }
		}

		/// <summary>
		/// Расстояние между левыми ребрами
		/// </summary>
		public double DistanceBetweenLeftStiffeners => H / (StiffenerLeftCount + 1);

		/// <summary>
		/// Расстояние между правыми ребрами
		/// </summary>
		public double DistanceBetweenRigthStiffeners => H / (StiffenerRightCount + 1);

		/// <summary>
		/// Расстояние между верхними ребрами
		/// </summary>
		public double DistanceBetweenTopStiffeners => (2 * DistanceBetweenTopRailsDivBy2 - Tright - Tleft) / (StiffenerTopCount + 1);

		/// <summary>
		/// Расстояние между нижними ребрами
		/// </summary>
		public double DistanceBetweenBottomStiffeners => (2 * DistanceBetweenTopRailsDivBy2 - Tright - Tleft) / (StiffenerBottomCount + 1);

		/// <summary>
		/// Половина расстояния между верхними рельсами
		/// </summary>
		public double DistanceBetweenTopRailsDivBy2 => WTop > WBottom ? (WBottom - 2 * C) / 2 : (WTop - 2 * C) / 2;
		#endregion // Properties

		/// <summary>
		/// Получить список с толщинами полок (сверху вниз + слева направо)
		/// </summary>
		/// <returns>список с толщинами полок</returns>
		public override List<double> GetThicknessesForEachPart()
		{
			// The order is top, bottom, left, right, which differs from the FemDimensions order,
			// where Tbottom at index 4 comes before Ttop at index 5.
			return new List<double> { Ttop, Tbottom, Tleft, Tright };
		}

		/// <summary>
		/// Инициализировать наименование параметров
		/// </summary>
		protected override void InitDimensionsNames()
		{
			// Entries match FemDimensions indices 0 to 11 one-to-one, so index 4 is the bottom
			// thickness and indices 8 to 11 are the left, top, right and bottom counts. Reordering
			// one list without the other mislabels the values.
			DimensionsNames = new[]
			{
				SharedResources.Properties.Resources.Wind_Height,
				"wtop", "wbot", "С", "Tbot", "Ttop", "Tleft", "Tright",
				"n1 (# left stiffeners)",
				"n2 (# top stiffeners)",
				"n3 (# right stiffeners)",
				"n4 (# bottom stiffeners)"
			};
		}
		#region Constructor
		/// <summary>
		/// Конструктор
		/// </summary>
		public FemShapeWithStiffeners(IShapeDrawer drawer) : base("")
		{
			// The drawer is kept in _drawer because the drawing methods and LoadData, which builds
			// stiffeners of the stored type, both use it later.
			_drawer = drawer;
			// Both stiffener rows start as the I-profile type; LoadData can replace them with
			// another type.
			HorizontalStiffener = new StiffenerI(drawer);
			VerticalStiffener = new StiffenerI(drawer);
			// The array must exist before the setters below run, since each setter writes into it
			// by index. Its size of 12 also lets the right and bottom count setters take effect.
			FemDimensions = new double[12];
			// Each setter stores only positive values, and every default here is positive, so all
			// twelve entries are filled. With these defaults DistanceBetweenTopRailsDivBy2 uses
			// the smaller width 1.2: (1.2 - 2 * 0.1) / 2 = 0.5.
			H = 1.9;
			WTop = 1.6;
			WBottom = 1.2;
			C = 0.1;
			Tbottom = 0.03;
			Ttop = 0.02;
			Tleft = 0.01;
			Tright = 0.03;
			StiffenerLeftCount = 3;
			StiffenerRightCount = 3;
			StiffenerTopCount = 2;
			StiffenerBottomCount = 2;
		}

		/// <summary>
		/// Builds the shape from a parameter set. The array starts at zero and the setters ignore
		/// values that are not positive, so a zero or negative size or count in parameters leaves
		/// that entry at 0.
		/// </summary>
		public FemShapeWithStiffeners(IShapeDrawer drawer, ShapeParametersWithStiffeners parameters) : base("")
		{
			_drawer = drawer;
			HorizontalStiffener = new StiffenerI(drawer);
			VerticalStiffener = new StiffenerI(drawer);
			FemDimensions = new double[12];

			H = parameters.H;
			WTop = parameters.WTop;
			WBottom = parameters.WBottom;
			C = parameters.C;

			Tbottom = parameters.Tbottom;
			Ttop = parameters.Ttop;
			Tleft = parameters.Tleft;
			Tright = parameters.Tright;

			// The int counts from the parameters widen to double on assignment.
			StiffenerLeftCount = parameters.StiffenerLeftCount;
			StiffenerRightCount = parameters.StiffenerRightCount;
			StiffenerTopCount = parameters.StiffenerTopCount;
			StiffenerBottomCount = parameters.StiffenerBottomCount;
		}
		#endregion // Constructor

		#region Save/Load

		/// <summary>
		/// Сохранить форму
		/// </summary>
		/// <param name="binaryWriter"></param>
		/// <returns></returns>
		public override bool Save(BinaryWriter binaryWriter)
		{
			// After the base data the layout is: top count, vertical stiffener type as int, its
			// property values, left count, horizontal type, its property values, then the right
			// and bottom counts. Every count is written as a double. LoadData reads the data back
			// in exactly this order.
			base.Save(binaryWriter);
			binaryWriter.Write(StiffenerTopCount);
			binaryWriter.Write((int)VerticalStiffener.Type);
			foreach (var property in VerticalStiffener.GetProperties)
			{
				binaryWriter.Write(property);
			}

			binaryWriter.Write(StiffenerLeftCount);
			binaryWriter.Write((int)HorizontalStiffener.Type);
			foreach (var property in HorizontalStiffener.GetProperties)
			{
				binaryWriter.Write(property);
			}

			// The right and bottom counts are written last. LoadData reads each one only if bytes
			// remain, so data that ends after the horizontal stiffener values still loads.
			binaryWriter.Write(StiffenerRightCount);
			binaryWriter.Write(StiffenerBottomCount);

			return true;
		}

		/// <summary>
		/// Загрузить форму
		/// </summary>
		/// <param name="binaryReader"></param>
		/// <returns></returns>
		public override bool LoadData(BinaryReader binaryReader)
		{
			// Must consume exactly what base.Save wrote, so that the reads below start at the top
			// count.
			base.LoadData(binaryReader);

			// The setter drops a stored count that is not positive, leaving the current value in
			// place.
			StiffenerTopCount = binaryReader.ReadDouble();
			var type = (StiffenersType)binaryReader.ReadInt32();
			// A new stiffener of the stored type is created, and the length of its property array
			// sets how many doubles are read next. That length has to match what Save wrote for
			// this type.
			IStiffener stiffener = ConvertEnumToIStiffener(type, _drawer);
			VerticalStiffener = stiffener;
			for (int i = 0; i < VerticalStiffener.GetProperties.Length; i++)
			{
				VerticalStiffener.GetProperties[i] = binaryReader.ReadDouble();
			}
			StiffenerLeftCount = binaryReader.ReadDouble();
			type = (StiffenersType)binaryReader.ReadInt32();
			var second = ConvertEnumToIStiffener(type, _drawer);
			HorizontalStiffener = second;
			for (int i = 0; i < HorizontalStiffener.GetProperties.Length; i++)
			{
				HorizontalStiffener.GetProperties[i] = binaryReader.ReadDouble();
			}

			// The stream end is checked before each optional read; when the data stops here, the
			// right and bottom counts keep their current values.
			if (binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
			{
				StiffenerRightCount = binaryReader.ReadDouble();
			}
			if (binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
			{
				StiffenerBottomCount = binaryReader.ReadDouble();
			}

			return true;
		}

		/// <summary>
		/// Клонировать форму
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			// Replaces the stiffener references on the copy with clones of this shape's
			// stiffeners.
			FemShapeWithStiffeners shape = (FemShapeWithStiffeners)base.Clone();
			shape.HorizontalStiffener = HorizontalStiffener.Clone();
			shape.VerticalStiffener = VerticalStiffener.Clone();
			return shape;
		}

		/// <summary>
		/// Копировать данные формы
		/// </summary>
		/// <param name="shape"></param>
		public override void CopyData(IShape shape)
		{
			base.CopyData(shape);
			// Stiffeners are copied only when the source is the same shape class; any other shape
			// supplies just the base data.
			if (shape is FemShapeWithStiffeners ShapeTrapeze)
			{
				VerticalStiffener = ShapeTrapeze.VerticalStiffener.Clone();
				HorizontalStiffener = ShapeTrapeze.HorizontalStiffener.Clone();
			}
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

		#endregion Save/Load

		/// <summary>
		/// Получить пары точек для контура
		/// </summary>
		/// <param name="center">ось щита</param>
		/// <returns>пары точек</returns>
		public List<PointPair> GetPointPairs(Point3D center)
		{
			// Only center.Z is used: the rectangle is centred on the origin in X and Y and spans
			// the base Width by Height. Its corners a, b, c, d run counterclockwise from
			// bottom-left.
			Point3D a = new Point3D(-Width / 2, -Height / 2, center.Z);
			Point3D b = new Point3D(Width / 2, -Height / 2, center.Z);
			Point3D c = new Point3D(Width / 2, Height / 2, center.Z);
			Point3D d = new Point3D(-Width / 2, Height / 2, center.Z);
			List<PointPair> pairs = new List<PointPair>()
			{
				new PointPair(a,b),
				new PointPair(b,c),
				new PointPair(c,d),
				new PointPair(d,a)
			};
			return pairs;
		}

		#region Draw

		/// <summary>
		/// Нарисовать основную плоскость
		/// </summary>
		/// <param name="offsetX"></param>
		/// <param name="offsetY"></param>
		void DrawMainArea(double offsetX = 0, double offsetY = 0)
		{
			// Each rail is a rectangle of four corners in the z = 0 plane, shifted by the offsets.
			// The bottom rail spans WBottom below y = -H/2 with thickness Tbottom, and the top
			// rail spans WTop above y = H/2 with thickness Ttop.
			List<double[]> bottomRail = new List<double[]>()
			{
			new [] { offsetX +-WBottom / 2, offsetY - H / 2 - Tbottom, 0.0 },
			new [] { offsetX + WBottom / 2, offsetY - H / 2 - Tbottom, 0.0 },
			new [] { offsetX + WBottom / 2, offsetY - H / 2, 0.0 },
			new [] { offsetX + -WBottom / 2, offsetY - H / 2, 0.0 },
			};
			// The side rails run the full height H, with outer faces at plus and minus
			// DistanceBetweenTopRailsDivBy2 and their thickness inward. With the defaults that
			// half-distance is 0.5, so the left rail covers x from -0.5 to -0.49 and the right
			// rail from 0.47 to 0.5.
			List<double[]> leftRail = new List<double[]>()
			{
			new [] { offsetX + -DistanceBetweenTopRailsDivBy2, offsetY - H / 2, 0.0 },
			new [] { offsetX + -DistanceBetweenTopRailsDivBy2 + Tleft, offsetY - H / 2, 0.0 },
			new [] { offsetX + -DistanceBetweenTopRailsDivBy2 + Tleft, offsetY + H / 2, 0.0 },
			new [] { offsetX + -DistanceBetweenTopRailsDivBy2, offsetY + H / 2, 0.0 }
			};
			List<double[]> topRail = new List<double[]>()
			{
			new [] { offsetX + -WTop / 2, offsetY + H / 2, 0.0 },
			new [] { offsetX + WTop / 2, offsetY + H / 2, 0.0 },
			new [] { offsetX + WTop / 2, offsetY + H / 2 + Ttop, 0.0 },
			new [] { offsetX + -WTop / 2, offsetY + H / 2 + Ttop, 0.0 }
			};
			List<double[]> rigthRail = new List<double[]>()
			{
			new [] { offsetX + DistanceBetweenTopRailsDivBy2 - Tright, offsetY - H / 2, 0.0 },
			new [] { offsetX + DistanceBetweenTopRailsDivBy2, offsetY - H / 2, 0.0 },
			new [] { offsetX + DistanceBetweenTopRailsDivBy2, offsetY + H / 2, 0.0 },
			new [] { offsetX + DistanceBetweenTopRailsDivBy2 - Tright, offsetY + H / 2, 0.0 }
			};
			// Surfaces are created in bottom, left, top, right order, and CalculateShape finds
			// them by comparing surface ids before and after drawing.
			_drawer.DrawSurface(bottomRail);
			_drawer.DrawSurface(leftRail);
			_drawer.DrawSurface(topRail);
			_drawer.DrawSurface(rigthRail);
		}

		/// <summary>
		/// Нарисовать горизонтальные ребра жесткости слева
		/// </summary>
		/// <param name="stiffener"></param>
		/// <param name="offsetX"></param>
		/// <param name="offsetY"></param>
		void DrawHorStiffenersAtLeft(IStiffener stiffener, double offsetX = 0.0, double offsetY = 0.0)
		{
			// Stiffeners sit on the left rail's inner face at x = -DistanceBetweenTopRailsDivBy2 +
			// Tleft, spaced H / (count + 1) downward from the top, so none land on the rail ends.
			// With H = 1.9 and count 3 the spacing is 0.475, giving y = 0.475, 0 and -0.475. A
			// fractional count rounds up, because the int i is compared to a double.
			for (int i = 0; i < StiffenerLeftCount; i++)
			{
				stiffener.DrawStiffener(-DistanceBetweenTopRailsDivBy2 + Tleft,
				H / 2 - (i + 1) * DistanceBetweenLeftStiffeners, OrientDirection.Left, offsetX, offsetY);
			}
		}

		/// <summary>
		/// Нарисовать горизонтальные ребра жесткости справа
		/// </summary>
		/// <param name="stiffener"></param>
		/// <param name="offsetX"></param>
		/// <param name="offsetY"></param>
		void DrawHorStiffenersAtRight(IStiffener stiffener, double offsetX = 0.0, double offsetY = 0.0)
		{
			// Mirrors the left row at the right rail's inner face, using the right count and its
			// own spacing.
			for (int i = 0; i < StiffenerRightCount; i++)
			{
				stiffener.DrawStiffener(DistanceBetweenTopRailsDivBy2 - Tright,
					H / 2 - (i + 1) * DistanceBetweenRigthStiffeners, OrientDirection.Right, offsetX, offsetY);
			}
		}

		/// <summary>
		/// Нарисовать вертикальные ребра жесткости сверху
		/// </summary>
		/// <param name="stiffener"></param>
		/// <param name="offsetX"></param>
		/// <param name="offsetY"></param>
		void DrawVerticalStiffenersAtTop(IStiffener stiffener, double offsetX = 0.0, double offsetY = 0.0)
		{

			// Top stiffeners are spaced by the clear width between the side rails, 2 *
			// DistanceBetweenTopRailsDivBy2 - Tright - Tleft, divided by count + 1. They are
			// placed leftward from the right rail's inner face at y = H/2. With the defaults: (1.0
			// - 0.03 - 0.01) / 3 = 0.32, giving x = 0.15 and -0.17.
			for (int i = 0; i < StiffenerTopCount; i++)
			{
				stiffener.DrawStiffener(DistanceBetweenTopRailsDivBy2 - Tright - (i + 1) * DistanceBetweenTopStiffeners,
				H / 2, OrientDirection.Up, offsetX, offsetY);
			}
		}

		/// <summary>
		/// Нарисовать вертикальные ребра жесткости снизу
		/// </summary>
		/// <param name="stiffener"></param>
		/// <param name="offsetX"></param>
		/// <param name="offsetY"></param>
		void DrawVerticalStiffenersAtBottom(IStiffener stiffener, double offsetX = 0.0, double offsetY = 0.0)
		{

			// Uses the same horizontal placement as the top row, but at y = -H/2 with the bottom
			// count; with the defaults the spacing is also 0.32.
			for (int i = 0; i < StiffenerBottomCount; i++)
			{
				stiffener.DrawStiffener(DistanceBetweenTopRailsDivBy2 - Tright - (i + 1) * DistanceBetweenBottomStiffeners,
				-H / 2, OrientDirection.Down, offsetX, offsetY);
			}
		}

		/// <summary>
		/// Раcсчитать форму
		/// </summary>
		/// <returns></returns>
		public override bool CalculateShape(int propertyId, string description)
		{
			// Surface ids are captured before any drawing, so the difference taken afterwards
			// holds only the surfaces this shape created.
			var listAllIdStart = _drawer.GetAllSurfaceIds();
			var offset = GetOffsetXy(propertyId, _drawer);
			var offsetX = offset[0];
			var offsetY = offset[1];

			// Drawing happens in the XY work plane, shifted by the offsets GetOffsetXy returns for
			// this property.
			_drawer.SetWorkPlaneXy();
			try
			{
				DrawMainArea(offsetX, offsetY);
				DrawHorStiffenersAtLeft(HorizontalStiffener, offsetX, offsetY);
				DrawHorStiffenersAtRight(HorizontalStiffener, offsetX, offsetY);
				DrawVerticalStiffenersAtTop(VerticalStiffener, offsetX, offsetY);
				DrawVerticalStiffenersAtBottom(VerticalStiffener, offsetX, offsetY);
			}
			catch (Exception)
			{
				// Any exception during drawing ends in false, and surfaces already drawn are not
				// registered to the property.
				return false;
			}
			var listAllIdEnd = _drawer.GetAllSurfaceIds();
			// The new surface ids are the end set minus the start set, and they become one shape
			// for propertyId with the given description.
			var listAll = listAllIdEnd.Except(listAllIdStart);
			_drawer.CreateNewShapeForProperty(propertyId, listAll.ToList(), description, true);
			GetProperties(propertyId, _drawer);
			return true;
		}

		#endregion // Draw
	}
}
