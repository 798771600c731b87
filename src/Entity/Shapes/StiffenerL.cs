/*
 * Models an L-shaped stiffener section with three dimensions (H, W, Thickness) and draws it as two
 * flat rectangles through an IShapeDrawer. The dimensions live in one array, which the typed
 * properties, the array accessors, Clone and Equals all read through. Each DrawStiffener overload
 * places the W leg and the H leg around the anchor (x + offsetX, y + offsetY). It picks their
 * corners by OrientDirection, and in two overloads by a flag as well. The rotating overloads also
 * pass every corner through StiffenerI.RotatePoint about the anchor. All overloads call
 * DrawSurface for the H leg first and the W leg second, with no null check on the drawer.
 */
using ModelInterface.Shape;
using System.Collections.Generic;
using System.Drawing;
using Entity.Properties;
using System;
using ModelInterface;

namespace Entity.Shapes
{
    public class StiffenerL: IStiffener
    {
		/// <summary>
		/// Receives every DrawSurface call made by this instance. The constructors set it and
		/// SetDrawer replaces it, and Clone hands the same reference to the copy.
		/// </summary>
		private IShapeDrawer _drawer;

        /// <summary>
        /// Backing store for the section size: index 0 is H, index 1 is W, index 2 is Thickness.
        /// The properties index it directly, so it must hold at least three entries.
        /// </summary>
        protected double[] Dimensions;
		/// <summary>
		/// A three-entry label array exposed through GetNames, kept separately from Dimensions and
		/// never read by the drawing code.
		/// </summary>
		protected string[] DimensionsNames;

		public double H
        {
            get { return Dimensions[0]; }
            set
            {
                // Non-positive values are ignored silently, so the previous H stays. For example,
                // setting H = -1 right after construction leaves it at 0.080.
                if (value > 0) { Dimensions[0] = value; }
            }
        }
        public double W
        {
            get { return Dimensions[1]; }
            set
            {
                // Same rule as H: zero or negative input leaves W unchanged.
                if (value > 0) { Dimensions[1] = value; }
            }
        }
        public double Thickness
        {
            get { return Dimensions[2]; }
            set
            {
                // Unlike H and W, any value is stored here, including zero or negative ones. With
                // Thickness = 0 every rectangle the draw methods build has zero width.
                Dimensions[2] = value;
            }
        }

        public StiffenerL(IShapeDrawer drawer)
        {
			_drawer = drawer;

			// The array has to exist before the defaults below, because the property setters write
			// into it by index.
			Dimensions = new double[3];
			DimensionsNames = new string[3] { "Wst", "Hst", "T" };

			// The defaults go through the setters, so they pass the same positivity check as any
			// later value.
			H = 0.080;
			W = 0.080;
			Thickness = 0.020;
		}

		/// <summary>
		/// Chains to the drawer-only constructor first, so the defaults are already in place. A
		/// non-positive h or w is then rejected by the setter and keeps 0.080 instead of failing,
		/// while t is stored as given.
		/// </summary>
		public StiffenerL(IShapeDrawer drawer, double h, double w, double t)
            :this(drawer)
        {
            H = h;
            W = w;
            Thickness = t;
		}

		/// <summary>
		/// The explicit interface member forwards to the typed Clone, so interface callers also get
		/// a StiffenerL copy.
		/// </summary>
		IStiffener IStiffener.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// Only draws made after this call go to the new drawer. Clones made earlier keep the
		/// drawer they were given.
		/// </summary>
		public void SetDrawer(IShapeDrawer drawer)
		{
			_drawer = drawer;
		}

		public StiffenerL Clone()
		{
			// The copy gets its own new Dimensions array, filled through the setters, while the
			// drawer reference is shared. Its names array is the constructor's fresh one, not the
			// current DimensionsNames.
			StiffenerL res = new StiffenerL(_drawer)
			{
                H = H,
                W = W,
                Thickness = Thickness,
            };
			return res;
		}
        
		public double[] GetProperties
		{
			get
			{
				// Returns the live array, not a copy. A caller writing into it changes H, W or
				// Thickness directly and skips the positivity check in the setters.
				return Dimensions;
			}
			set
			{ 
                // Replaces the backing array as a whole. A shorter array makes H, W or Thickness
                // throw IndexOutOfRangeException on their next access.
                Dimensions = value;
            }
		}
		public string[] GetNames
		{
			get
			{
				return DimensionsNames;
			}
			set
			{
                // Replaces the label array outright, with no length or content check.
                DimensionsNames = value;
            }
		}
		/// <summary>
		/// Fixed tag that tells this shape apart from other IStiffener kinds.
		/// </summary>
		public StiffenersType Type { get => StiffenersType.ShapedLStiffener; }

		/// <summary>
		/// Preview image read from the project resources on each access.
		/// </summary>
		public Bitmap GetPicture { get => Resources.Shape2; }

        /// <summary>
        /// Draws the section without rotation, with the H leg on a fixed side for each direction.
        /// Every corner is (offsetX + x + dx, offsetY + y + dy, 0), so the offsets only shift the
        /// anchor. A direction that matches none of the four branches draws nothing.
        /// </summary>
        public void DrawStiffener(double x, double y, OrientDirection direction, double offsetX = 0, double offsetY = 0)
        {
            // The W leg runs along +x from the anchor and is centred on y with Thickness. With x =
            // y = 0, W = H = 0.08 and T = 0.02, its corners are (0, 0.01), (0, -0.01), (0.08,
            // -0.01) and (0.08, 0.01).
            if (direction == OrientDirection.Right)
            {
                List<double[]> points = new List<double[]>()
                {
                    new double[] { offsetX + x, offsetY + y + Thickness / 2, 0 },
                    new double[] { offsetX + x, offsetY + y - Thickness / 2, 0 },
                    new double[] { offsetX + x + W, offsetY + y - Thickness / 2, 0 },
                    new double[] { offsetX + x + W, offsetY + y + Thickness / 2, 0 },
                };
                // The H leg sits at the far end of the W leg, from x + W - T to x + W, and hangs
                // toward -y from y - T/2 to y + T/2 - H. In the example that is x 0.06..0.08 and y
                // -0.01..-0.07, so both legs together span H = 0.08 in y.
                List<double[]> points1 = new List<double[]>()
                {
                    new double[] { offsetX + x + W, offsetY + y - Thickness / 2, 0 },
                    new double[] { offsetX + x + W - Thickness, offsetY + y - Thickness / 2, 0 },
                    new double[] { offsetX + x + W - Thickness, offsetY + y + Thickness / 2 - H, 0 },
                    new double[] { offsetX + x + W, offsetY + y + Thickness / 2 - H, 0 },
                };
                // The H leg is drawn before the W leg. Both rectangles share the edge at y - T/2
                // between x + W - T and x + W.
                _drawer.DrawSurface(points1);
                _drawer.DrawSurface(points);
            }
            else if (direction == OrientDirection.Left)
            {
                // Mirror of the Right case in x: the W leg runs from x to x - W, and the H leg
                // occupies x - W to x - W + T, again hanging toward -y.
                List<double[]> leftLeg = new List<double[]>()
                {
                    new double[] { offsetX + x, offsetY + y + Thickness / 2, 0 },
                    new double[] { offsetX + x, offsetY + y - Thickness / 2, 0 },
                    new double[] { offsetX + x - W, offsetY + y - Thickness / 2, 0 },
                    new double[] { offsetX + x - W, offsetY + y + Thickness / 2, 0 },
                };
                List<double[]> rightLeg = new List<double[]>()
                {
                    new double[] { offsetX + x - W, offsetY + y - Thickness / 2, 0 },
                    new double[] { offsetX + x - W + Thickness, offsetY + y - Thickness / 2, 0 },
                    new double[] { offsetX + x - W + Thickness, offsetY + y + Thickness / 2 - H, 0 },
                    new double[] { offsetX + x - W, offsetY + y + Thickness / 2 - H, 0 },
                };
                _drawer.DrawSurface(rightLeg);
                _drawer.DrawSurface(leftLeg);
            }
            else if (direction == OrientDirection.Up)
            {
                // Here the W leg is vertical: it is centred on x with Thickness and runs from y
                // down to y - W.
                List<double[]> lowerLeg = new List<double[]>()
                {
                    new double[] { offsetX + x - Thickness / 2, offsetY + y, 0 },
                    new double[] { offsetX + x + Thickness / 2, offsetY + y, 0 },
                    new double[] { offsetX + x + Thickness / 2, offsetY + y - W, 0 },
                    new double[] { offsetX + x - Thickness / 2, offsetY + y - W, 0 },
                };
                // The H leg lies across the end of the W leg, in y from y - W to y - W + T, and
                // runs toward +x from x + T/2 to x - T/2 + H. With the example values that is x
                // 0.01..0.07, for a total x extent of -0.01..0.07 = H.
                List<double[]> upperLeg = new List<double[]>()
                {
                    new double[] { offsetX + x + Thickness / 2, offsetY + y - W, 0 },
                    new double[] { offsetX + x + Thickness / 2, offsetY + y - W + Thickness, 0 },
                    new double[] { offsetX + x - Thickness / 2 + H, offsetY + y - W + Thickness, 0 },
                    new double[] { offsetX + x - Thickness / 2 + H, offsetY + y - W, 0 },
                };
                _drawer.DrawSurface(upperLeg);
                _drawer.DrawSurface(lowerLeg);
            }
            else if (direction == OrientDirection.Down)
            {
                // The W leg runs from y toward +y, up to y + W, and the H leg sits on its far end
                // at y + W - T..y + W, running toward +x.
                List<double[]> upperLeg = new List<double[]>()
                {
                    new double[] { offsetX + x - Thickness / 2, offsetY + y, 0 },
                    new double[] { offsetX + x + Thickness / 2, offsetY + y, 0 },
                    new double[] { offsetX + x + Thickness / 2, offsetY + y + W, 0 },
                    new double[] { offsetX + x - Thickness / 2, offsetY + y + W, 0 },
                };
                List<double[]> lowerLeg = new List<double[]>()
                {
                    new double[] { offsetX + x + Thickness / 2, offsetY + y + W, 0 },
                    new double[] { offsetX + x + Thickness / 2, offsetY + y + W - Thickness, 0 },
                    new double[] { offsetX + x - Thickness / 2 + H, offsetY + y + W - Thickness, 0 },
                    new double[] { offsetX + x - Thickness / 2 + H, offsetY + y + W, 0 },
                };
                _drawer.DrawSurface(lowerLeg);
                _drawer.DrawSurface(upperLeg);
            }
        }

        /// <summary>
        /// Same geometry as the overload above, except that leftLegOrientation picks which side the
        /// H leg takes for each direction. For Right and Up, true matches the unflagged overload.
        /// For Left and Down, false matches it.
        /// </summary>
        public void DrawStiffener(double x, double y, OrientDirection direction, bool leftLegOrientation, double offsetX = 0, double offsetY = 0)
        {
            if (direction == OrientDirection.Right)
            {
                List<double[]> points = new List<double[]>()
                {
                    new double[] { offsetX + x, offsetY + y + Thickness / 2, 0 },
                    new double[] { offsetX + x, offsetY + y - Thickness / 2, 0 },
                    new double[] { offsetX + x + W, offsetY + y - Thickness / 2, 0 },
                    new double[] { offsetX + x + W, offsetY + y + Thickness / 2, 0 },
                };
                // With the flag false the H leg points toward +y, from y + T/2 to y - T/2 + H.
                // With the example values that is 0.01..0.07, so the W leg and the H leg together
                // cover y -0.01..0.07.
                List<double[]> points1 = new List<double[]>()
                {
                    new double[] { offsetX + x + W, offsetY + y - Thickness / 2 + H, 0 },
                    new double[] { offsetX + x + W - Thickness, offsetY + y - Thickness / 2 + H, 0 },
                    new double[] { offsetX + x + W - Thickness, offsetY + y + Thickness / 2, 0 },
                    new double[] { offsetX + x + W, offsetY + y + Thickness / 2, 0 },
                };
                // A true flag swaps in the downward leg, the same corners as the Right branch of
                // the unflagged overload.
                if (leftLegOrientation)
                    points1 = new List<double[]>()
                    {
                        new double[] { offsetX + x + W, offsetY + y - Thickness / 2, 0 },
                        new double[] { offsetX + x + W - Thickness, offsetY + y - Thickness / 2, 0 },
                        new double[] { offsetX + x + W - Thickness, offsetY + y + Thickness / 2 - H, 0 },
                        new double[] { offsetX + x + W, offsetY + y + Thickness / 2 - H, 0 },
                    };
                _drawer.DrawSurface(points1);
                _drawer.DrawSurface(points);
            }
            else if (direction == OrientDirection.Left)
            {
                List<double[]> leftLeg = new List<double[]>()
                {
                    new double[] { offsetX + x, offsetY + y + Thickness / 2, 0 },
                    new double[] { offsetX + x, offsetY + y - Thickness / 2, 0 },
                    new double[] { offsetX + x - W, offsetY + y - Thickness / 2, 0 },
                    new double[] { offsetX + x - W, offsetY + y + Thickness / 2, 0 },
                };
                // By default the Left branch keeps the downward H leg of the unflagged overload.
                List<double[]> rightLeg = new List<double[]>()
                {
                    new double[] { offsetX + x - W, offsetY + y - Thickness / 2, 0 },
                    new double[] { offsetX + x - W + Thickness, offsetY + y - Thickness / 2, 0 },
                    new double[] { offsetX + x - W + Thickness, offsetY + y + Thickness / 2 - H, 0 },
                    new double[] { offsetX + x - W, offsetY + y + Thickness / 2 - H, 0 },
                };
                // A true flag moves the H leg to the +y side, from y + T/2 to y - T/2 + H, at x -
                // W..x - W + T.
                if (leftLegOrientation)
                    rightLeg = new List<double[]>()
                    {
                        new double[] { offsetX + x - W, offsetY + y - Thickness / 2 + H, 0 },
                        new double[] { offsetX + x - W + Thickness, offsetY + y - Thickness / 2 + H, 0 },
                        new double[] { offsetX + x - W + Thickness, offsetY + y + Thickness / 2, 0 },
                        new double[] { offsetX + x - W, offsetY + y + Thickness / 2, 0 },
                    };
                _drawer.DrawSurface(rightLeg);
                _drawer.DrawSurface(leftLeg);
            }
            else if (direction == OrientDirection.Up)
            {
                List<double[]> lowerLeg = new List<double[]>()
                {
                    new double[] { offsetX + x - Thickness / 2, offsetY + y, 0 },
                    new double[] { offsetX + x + Thickness / 2, offsetY + y, 0 },
                    new double[] { offsetX + x + Thickness / 2, offsetY + y - W, 0 },
                    new double[] { offsetX + x - Thickness / 2, offsetY + y - W, 0 },
                };
                // s = 1, when the flag is false, puts the H leg on the -x side, spanning x + T/2 - H
                // to x - T/2. s = -1 gives x - T/2 + H, the same as the overload without the flag.
                int s = leftLegOrientation ? -1 : 1;
                List<double[]> upperLeg = new List<double[]>()
                {
                    new double[] { offsetX + x + Thickness / 2 - (s > 0 ? H : 0), offsetY + y - W, 0 },
                    new double[] { offsetX + x + Thickness / 2 - (s > 0 ? H : 0), offsetY + y - W + Thickness, 0 },
                    new double[] { offsetX + x - Thickness / 2 + (s > 0 ? 0 : H), offsetY + y - W + Thickness, 0 },
                    new double[] { offsetX + x - Thickness / 2 + (s > 0 ? 0 : H), offsetY + y - W, 0 },
                };
                _drawer.DrawSurface(upperLeg);
                _drawer.DrawSurface(lowerLeg);
            }
            else if (direction == OrientDirection.Down)
            {
                List<double[]> upperLeg = new List<double[]>()
                {
                    new double[] { offsetX + x - Thickness / 2, offsetY + y, 0 },
                    new double[] { offsetX + x + Thickness / 2, offsetY + y, 0 },
                    new double[] { offsetX + x + Thickness / 2, offsetY + y + W, 0 },
                    new double[] { offsetX + x - Thickness / 2, offsetY + y + W, 0 },
                };
                // By default the H leg runs toward +x, as in the unflagged overload.
                List<double[]> lowerLeg = new List<double[]>()
                {
                    new double[] { offsetX + x + Thickness / 2, offsetY + y + W, 0 },
                    new double[] { offsetX + x + Thickness / 2, offsetY + y + W - Thickness, 0 },
                    new double[] { offsetX + x - Thickness / 2 + H, offsetY + y + W - Thickness, 0 },
                    new double[] { offsetX + x - Thickness / 2 + H, offsetY + y + W, 0 },
                };
                // A true flag mirrors the H leg to the -x side, from x + T/2 - H to x - T/2. With
                // the example values that is -0.07..-0.01, which joins the W leg at x = -0.01.
                if (leftLegOrientation)
                    lowerLeg = new List<double[]>()
                    {
                        new double[] { offsetX + x + Thickness / 2 - H, offsetY + y + W, 0 },
                        new double[] { offsetX + x + Thickness / 2 - H, offsetY + y + W - Thickness, 0 },
                        new double[] { offsetX + x - Thickness / 2, offsetY + y + W - Thickness, 0 },
                        new double[] { offsetX + x - Thickness / 2, offsetY + y + W, 0 },
                    };
                _drawer.DrawSurface(lowerLeg);
                _drawer.DrawSurface(upperLeg);
            }
        }

        /// <summary>
        /// Same corners as the first overload, but each one is passed to StiffenerI.RotatePoint
        /// together with the anchor and the given angle before drawing. The third (z) coordinate of
        /// each corner stays in the array handed over.
        /// </summary>
        public void DrawStiffener(double x, double y, double angle, OrientDirection direction, double offsetX = 0, double offsetY = 0)
        {
            // The pivot includes the offsets, so the corners are turned about the same anchor they
            // were built around. The pivot has only x and y, while the corners carry a z of 0.
            double[] center = new double[2] { offsetX + x, offsetY + y };
            // The per-direction layout matches the first overload exactly. Only the RotatePoint
            // wrapping differs.
            if (direction == OrientDirection.Right)
            {
                List<double[]> points = new List<double[]>()
                {
                    StiffenerI.RotatePoint(new double[] { offsetX + x, offsetY + y + Thickness / 2, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x, offsetY + y - Thickness / 2, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x + W, offsetY + y - Thickness / 2, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x + W, offsetY + y + Thickness / 2, 0}, center, angle),
                };
                List<double[]> points1 = new List<double[]>()
                {
                    StiffenerI.RotatePoint(new double[] { offsetX + x + W, offsetY + y - Thickness / 2, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x + W - Thickness, offsetY + y - Thickness / 2, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x + W - Thickness, offsetY + y + Thickness / 2 - H, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x + W, offsetY + y + Thickness / 2 - H, 0}, center, angle),
                };
                _drawer.DrawSurface(points1);
                _drawer.DrawSurface(points);
            }
            else if (direction == OrientDirection.Left)
            {
                List<double[]> leftLeg = new List<double[]>()
                {
                    StiffenerI.RotatePoint(new double[] { offsetX + x, offsetY + y + Thickness / 2, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x, offsetY + y - Thickness / 2, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x - W, offsetY + y - Thickness / 2, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x - W, offsetY + y + Thickness / 2, 0}, center, angle),
                };
                List<double[]> rightLeg = new List<double[]>()
                {
                    StiffenerI.RotatePoint(new double[] { offsetX + x - W, offsetY + y - Thickness / 2, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x - W + Thickness, offsetY + y - Thickness / 2, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x - W + Thickness, offsetY + y + Thickness / 2 - H, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x - W, offsetY + y + Thickness / 2 - H, 0}, center, angle),
                };
                _drawer.DrawSurface(rightLeg);
                _drawer.DrawSurface(leftLeg);
            }
            else if (direction == OrientDirection.Up)
            {
                List<double[]> lowerLeg = new List<double[]>()
                {
                    StiffenerI.RotatePoint(new double[] { offsetX + x - Thickness / 2, offsetY + y, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x + Thickness / 2, offsetY + y, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x + Thickness / 2, offsetY + y - W, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x - Thickness / 2, offsetY + y - W, 0}, center, angle),
                };
                List<double[]> upperLeg = new List<double[]>()
                {
                    StiffenerI.RotatePoint(new double[] { offsetX + x + Thickness / 2, offsetY + y - W, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x + Thickness / 2, offsetY + y - W + Thickness, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x - Thickness / 2 + H, offsetY + y - W + Thickness, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x - Thickness / 2 + H, offsetY + y - W, 0}, center, angle),
                };
                _drawer.DrawSurface(upperLeg);
                _drawer.DrawSurface(lowerLeg);
            }
            else if (direction == OrientDirection.Down)
            {
                List<double[]> upperLeg = new List<double[]>()
                {
                    StiffenerI.RotatePoint(new double[] { offsetX + x - Thickness / 2, offsetY + y, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x + Thickness / 2, offsetY + y, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x + Thickness / 2, offsetY + y + W, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x - Thickness / 2, offsetY + y + W, 0}, center, angle),
                };
                List<double[]> lowerLeg = new List<double[]>()
                {
                    StiffenerI.RotatePoint(new double[] { offsetX + x + Thickness / 2, offsetY + y + W, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x + Thickness / 2, offsetY + y + W - Thickness, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x - Thickness / 2 + H, offsetY + y + W - Thickness, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x - Thickness / 2 + H, offsetY + y + W, 0}, center, angle),
                };
                _drawer.DrawSurface(lowerLeg);
                _drawer.DrawSurface(upperLeg);
            }
		}

		/// <summary>
		/// Rotating counterpart of the flagged overload. Here each branch tests
		/// !leftLegOrientation, so false always replaces the default leg and true keeps the same H
		/// leg placement as the first overload. Compared with the unrotated flagged overload, this
		/// gives the same flag meaning for Right and Up and the opposite one for Left and Down.
		/// </summary>
		public void DrawStiffener(double x, double y, double angle, OrientDirection direction, bool leftLegOrientation, double offsetX = 0, double offsetY = 0)
        {
            double[] center = new double[2] { offsetX + x, offsetY + y };
            if (direction == OrientDirection.Right)
            {
                List<double[]> points = new List<double[]>()
                {
                    StiffenerI.RotatePoint(new double[] { offsetX + x, offsetY + y + Thickness / 2, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x, offsetY + y - Thickness / 2, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x + W, offsetY + y - Thickness / 2, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x + W, offsetY + y + Thickness / 2, 0}, center, angle),
                };
                List<double[]> points1 = new List<double[]>()
                {
                    StiffenerI.RotatePoint(new double[] { offsetX + x + W, offsetY + y - Thickness / 2, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x + W - Thickness, offsetY + y - Thickness / 2, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x + W - Thickness, offsetY + y + Thickness / 2 - H, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x + W, offsetY + y + Thickness / 2 - H, 0}, center, angle),
                };
                // A false flag swaps in the upward H leg (y + T/2 to y - T/2 + H). A true flag
                // keeps the downward one.
                if (!leftLegOrientation)
                    points1 = new List<double[]>()
                    {
                        StiffenerI.RotatePoint(new double[] { offsetX + x + W, offsetY + y - Thickness / 2 + H, 0}, center, angle),
                        StiffenerI.RotatePoint(new double[] { offsetX + x + W - Thickness, offsetY + y - Thickness / 2 + H, 0}, center, angle),
                        StiffenerI.RotatePoint(new double[] { offsetX + x + W - Thickness, offsetY + y + Thickness / 2, 0}, center, angle),
                        StiffenerI.RotatePoint(new double[] { offsetX + x + W, offsetY + y + Thickness / 2, 0}, center, angle),
                    };
                _drawer.DrawSurface(points1);
                _drawer.DrawSurface(points);
            }
            else if (direction == OrientDirection.Left)
            {
                List<double[]> leftLeg = new List<double[]>()
                {
                    StiffenerI.RotatePoint(new double[] { offsetX + x, offsetY + y + Thickness / 2, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x, offsetY + y - Thickness / 2, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x - W, offsetY + y - Thickness / 2, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x - W, offsetY + y + Thickness / 2, 0}, center, angle),
                };
                List<double[]> rightLeg = new List<double[]>()
                {
                    StiffenerI.RotatePoint(new double[] { offsetX + x - W, offsetY + y - Thickness / 2, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x - W + Thickness, offsetY + y - Thickness / 2, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x - W + Thickness, offsetY + y + Thickness / 2 - H, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x - W, offsetY + y + Thickness / 2 - H, 0}, center, angle),
                };
                // A false flag moves the H leg to the +y side. A true flag keeps it hanging toward
                // -y, as in the unflagged overloads.
                if (!leftLegOrientation)
                    rightLeg = new List<double[]>()
                    {
                        StiffenerI.RotatePoint(new double[] { offsetX + x - W, offsetY + y - Thickness / 2 + H, 0}, center, angle),
                        StiffenerI.RotatePoint(new double[] { offsetX + x - W + Thickness, offsetY + y - Thickness / 2 + H, 0}, center, angle),
                        StiffenerI.RotatePoint(new double[] { offsetX + x - W + Thickness, offsetY + y + Thickness / 2, 0}, center, angle),
                        StiffenerI.RotatePoint(new double[] { offsetX + x - W, offsetY + y + Thickness / 2, 0}, center, angle),
                    };
                _drawer.DrawSurface(rightLeg);
                _drawer.DrawSurface(leftLeg);
            }
            else if (direction == OrientDirection.Up)
            {
                List<double[]> lowerLeg = new List<double[]>()
                {
                    StiffenerI.RotatePoint(new double[] { offsetX + x - Thickness / 2, offsetY + y, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x + Thickness / 2, offsetY + y, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x + Thickness / 2, offsetY + y - W, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x - Thickness / 2, offsetY + y - W, 0}, center, angle),
                };
                List<double[]> upperLeg = new List<double[]>()
                {
                    StiffenerI.RotatePoint(new double[] { offsetX + x + Thickness / 2, offsetY + y - W, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x + Thickness / 2, offsetY + y - W + Thickness, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x - Thickness / 2 + H, offsetY + y - W + Thickness, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x - Thickness / 2 + H, offsetY + y - W, 0}, center, angle),
                };
                // A false flag puts the H leg on the -x side, from x + T/2 - H to x - T/2. A true
                // flag keeps it toward +x.
                if (!leftLegOrientation)
                    upperLeg = new List<double[]>()
                    {
                        StiffenerI.RotatePoint(new double[] { offsetX + x + Thickness / 2 - H, offsetY + y - W, 0}, center, angle),
                        StiffenerI.RotatePoint(new double[] { offsetX + x + Thickness / 2 - H, offsetY + y - W + Thickness, 0}, center, angle),
                        StiffenerI.RotatePoint(new double[] { offsetX + x - Thickness / 2, offsetY + y - W + Thickness, 0}, center, angle),
                        StiffenerI.RotatePoint(new double[] { offsetX + x - Thickness / 2, offsetY + y - W, 0}, center, angle),
                    };
                _drawer.DrawSurface(upperLeg);
                _drawer.DrawSurface(lowerLeg);
            }
            else if (direction == OrientDirection.Down)
            {
                List<double[]> upperLeg = new List<double[]>()
                {
                    StiffenerI.RotatePoint(new double[] { offsetX + x - Thickness / 2, offsetY + y, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x + Thickness / 2, offsetY + y, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x + Thickness / 2, offsetY + y + W, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x - Thickness / 2, offsetY + y + W, 0}, center, angle),
                };
                List<double[]> lowerLeg = new List<double[]>()
                {
                    StiffenerI.RotatePoint(new double[] { offsetX + x + Thickness / 2, offsetY + y + W, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x + Thickness / 2, offsetY + y + W - Thickness, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x - Thickness / 2 + H, offsetY + y + W - Thickness, 0}, center, angle),
                    StiffenerI.RotatePoint(new double[] { offsetX + x - Thickness / 2 + H, offsetY + y + W, 0}, center, angle),
                };
                // A false flag mirrors the H leg to the -x side, matching the flagged unrotated
                // Down branch when its flag is true.
                if (!leftLegOrientation)
                    lowerLeg = new List<double[]>()
                    {
                        StiffenerI.RotatePoint(new double[] { offsetX + x + Thickness / 2 - H, offsetY + y + W, 0}, center, angle),
                        StiffenerI.RotatePoint(new double[] { offsetX + x + Thickness / 2 - H, offsetY + y + W - Thickness, 0}, center, angle),
                        StiffenerI.RotatePoint(new double[] { offsetX + x - Thickness / 2, offsetY + y + W - Thickness, 0}, center, angle),
                        StiffenerI.RotatePoint(new double[] { offsetX + x - Thickness / 2, offsetY + y + W, 0}, center, angle),
                    };
                _drawer.DrawSurface(lowerLeg);
                _drawer.DrawSurface(upperLeg);
            }
        }

		/// <summary>
		/// Two stiffeners are equal when all three dimensions match through IsEqual with 1e-10. The
		/// drawer and the names array play no part in the comparison.
		/// </summary>
		public override bool Equals(object obj)
		{
			// A null argument or any other type fails the pattern test and yields false before any
			// dimension is read.
			if (!(obj is StiffenerL stiffenerL))
				return false;

			return H.IsEqual(stiffenerL.H, 1e-10)
				&& W.IsEqual(stiffenerL.W, 1e-10) 
                && Thickness.IsEqual(stiffenerL.Thickness, 1e-10);
		}
	}
}
