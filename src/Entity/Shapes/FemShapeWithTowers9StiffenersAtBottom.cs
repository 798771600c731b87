/*
 * Reuses the four-stiffener box shape with its own type and pictures and a bottom row of nine
 * stiffeners at tenths of the width instead of four at fifths.
 */
using ModelInterface.Shape;
using System.Drawing;
using Entity.Properties;

namespace Entity.Shapes
{
	public class FemShapeWithTowers9StiffenersAtBottom : FemShapeWithTowers4StiffenersAtBottom
	{
		public override ShapeType Type
		{
			get { return ShapeType.BoxRail9BottomStiffener; }
		}

		public override Bitmap GetPicture
		{
			get { return Resources.ShapeWithRail9TopStiffenersDescription; }
		}

		public override System.Drawing.Bitmap GetIcon
		{
			get { return Resources.ShapeWithRail9TopStiffenersIcon; }
		}

		public FemShapeWithTowers9StiffenersAtBottom(IShapeDrawer drawer)
			: base(drawer)
		{
		}

		public FemShapeWithTowers9StiffenersAtBottom(IShapeDrawer drawer, ShapeParametersWithTowers4Stiffeners parameters)
			: base(drawer, parameters)
		{
		}

		/// <summary>
		/// With W = 3.99, x is 0.399 and the stiffeners run from -1.596 to 1.596; the flag is false
		/// for the 1st and for the 5th to 8th, and true for the 2nd to 4th and for the 9th.
		/// </summary>
		protected override void DrawStiffenersAtBottom(double offsetX = 0, double offsetY = 0)
		{
			var x = W / 10;

			var stiffener = new StiffenerL(_drawer)
			{
				H = 0.075,
				W = 0.15,
				Thickness = 0.009
			};

			stiffener.DrawStiffener(-W / 2 + x, -H / 2 + Tbottom, OrientDirection.Up, false, offsetX, offsetY); // 1
			stiffener.DrawStiffener(-W / 2 + x * 2, -H / 2 + Tbottom, OrientDirection.Up, true, offsetX, offsetY);
			stiffener.DrawStiffener(-W / 2 + x * 3, -H / 2 + Tbottom, OrientDirection.Up, true, offsetX, offsetY);
			stiffener.DrawStiffener(-W / 2 + x * 4, -H / 2 + Tbottom, OrientDirection.Up, true, offsetX, offsetY); // 4
			stiffener.DrawStiffener(-W / 2 + x * 5, -H / 2 + Tbottom, OrientDirection.Up, false, offsetX, offsetY); // 5 
			stiffener.DrawStiffener(-W / 2 + x * 6, -H / 2 + Tbottom, OrientDirection.Up, false, offsetX, offsetY); // 6
			stiffener.DrawStiffener(-W / 2 + x * 7, -H / 2 + Tbottom, OrientDirection.Up, false, offsetX, offsetY); // 7
			stiffener.DrawStiffener(-W / 2 + x * 8, -H / 2 + Tbottom, OrientDirection.Up, false, offsetX, offsetY); // 8
			stiffener.DrawStiffener(-W / 2 + x * 9, -H / 2 + Tbottom, OrientDirection.Up, true, offsetX, offsetY); // 9
		}

		public override Bitmap StiffenersDescriptionPicture => Resources.ShapeWithRail9TopStiffeners_Additional;

		/// <summary>
		/// The base Clone already replaces both stiffeners, so this override only adds the cast.
		/// </summary>
		public override object Clone()
		{
			return (FemShapeWithTowers9StiffenersAtBottom)base.Clone();
		}
	}
}
