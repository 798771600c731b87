/*
 * Describes a T-shaped stiffener by four sizes and draws it through an IShapeDrawer as two
 * rectangles: a stem, and a cross piece at the stem's far end. The four sizes live in one
 * protected array, which the named properties, GetProperties and Equals all read. Replacing that
 * array through GetProperties therefore changes what every one of them sees. DrawStiffener has an
 * axis-aligned form and a form that passes every corner through StiffenerI.RotatePoint about the
 * anchor point. The drawer is set by the constructor or by SetDrawer and is handed to clones
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ModelInterface;
using ModelInterface.Shape;
using SharedResources;

namespace Entity.Shapes
{
    public class StiffenerT : IStiffener
    {
        /// <summary>
        /// H and W ignore zero or negative values and keep the previous size; HorHeight and
        /// HorWidth accept any value.
        /// </summary>
        public double H { get { return Dimensions[0]; } set { if (value > 0) Dimensions[0] = value; } }
        public double W { get { return Dimensions[1]; } set { if (value > 0) Dimensions[1] = value; } }
        public double HorHeight { get { return Dimensions[2]; } set { Dimensions[2] = value; } }
        public double HorWidth { get { return Dimensions[3]; } set { Dimensions[3] = value; } }
        
        /// <summary>
        /// List of dimesions:
        /// Dimensions[0] -- height of standard stiffener
        /// Dimensions[1] -- width of standard stiffener
        /// Dimensions[2] -- height of horizontal parts stiffener
        /// Dimensions[3] -- width of horizontal parts stiffener
        /// </summary>
        protected double[] Dimensions;

        /// <summary>
        /// Display labels, in the same index order as Dimensions.
        /// </summary>
        protected string[] DimensionsNames;

        private IShapeDrawer _drawer;

        public StiffenerT(IShapeDrawer drawer)
        {
            _drawer = drawer;
            // The array must exist before the property setters below run, since they write into
            // it.
            Dimensions = new double[4];
            DimensionsNames = new[] { "Stiffener height", "Stiffener width",
                "Stiffener horizontal part height", "Stiffener horizontal part width" };

            // Defaults: the stem is 0.02 across and 0.08 long, and the cross piece is 0.02 deep
            // and 0.06 across.
            H = 0.02;
            W = 0.08;
            HorHeight = 0.02;
            HorWidth = 0.06;
        }

        /// <summary>
        /// The interface form returns the typed copy made below.
        /// </summary>
        IStiffener IStiffener.Clone()
        {
            return Clone();
        }

        public void SetDrawer(IShapeDrawer drawer)
        {
            _drawer = drawer;
        }

        /// <summary>
        /// Copies the four sizes through the property setters. A non-positive H or W in the source
        /// therefore leaves the constructor's 0.02 or 0.08 in the copy. The drawer instance is
        /// shared, not copied.
        /// </summary>
        public StiffenerT Clone()
        {
            var clone = new StiffenerT(_drawer)
            {
                H = H,
                W = W,
                HorHeight = HorHeight,
                HorWidth = HorWidth,
            };
            return clone;
        }
        /// <summary>
        /// Returns the live array, so writing to its entries changes this stiffener. The setter
        /// replaces the array outright, and any array assigned needs at least four entries for the
        /// properties to read.
        /// </summary>
        public double[] GetProperties
        {
            get { return Dimensions; }
            set { Dimensions = value; }
        }
        /// <summary>
        /// Exchanges the live label array in the same way, with no copying in either direction.
        /// </summary>
        public string[] GetNames
        {
            get { return DimensionsNames; }
            set { DimensionsNames = value; }
        }
        /// <summary>
        /// Fixed kind reported for every instance of this class.
        /// </summary>
        public StiffenersType Type => StiffenersType.ShapedTStiffener;
        /// <summary>
        /// Reads the picture from the project's embedded resources on each access.
        /// </summary>
        public Bitmap GetPicture => Properties.Resources.Shape2;

        /// <summary>
        /// The anchor (offsetX + x, offsetY + y) is the centre of the stem's base. The stem is H
        /// across and W long. The cross piece is HorWidth across and HorHeight deep, centred on the
        /// stem axis at the far end. A direction other than the four handled here draws nothing.
        /// </summary>
        public void DrawStiffener(double x, double y, OrientDirection direction,
            double offsetX = 0, double offsetY = 0)
        {
            // Left builds the stem towards +x and Right towards −x. Example with the defaults at
            // the origin, Left: the stem runs from (0, ±0.01) to (0.08, ±0.01), and the cross
            // piece spans x from 0.08 to 0.10 and y ±0.03.
            if (direction == OrientDirection.Left)
            {
                // Four corners listed in order round the rectangle, each with z = 0, in the form
                // DrawSurface is given.
                var localSurf1 = new List<double[]>
                {
                    new []{offsetX + x, offsetY + y + H / 2, 0.0},
                    new []{offsetX + x, offsetY + y - H / 2, 0.0},
                    new []{offsetX + x + W, offsetY + y - H / 2, 0.0},
                    new []{offsetX + x + W, offsetY + y + H / 2, 0.0}
                };

                // The cross piece starts where the stem ends (x + W) and extends a further
                // HorHeight outward.
                var localSurf2 = new List<double[]>
                {
                    new []{offsetX + x + W, offsetY + y + HorWidth / 2, 0.0},
                    new []{offsetX + x + W + HorHeight, offsetY + y + HorWidth / 2, 0.0},
                    new []{offsetX + x + W + HorHeight, offsetY + y - HorWidth / 2, 0.0},
                    new []{offsetX + x + W, offsetY + y - HorWidth / 2, 0.0}
                };

                // In every branch the cross piece is passed to the drawer before the stem.
                _drawer.DrawSurface(localSurf2);
                _drawer.DrawSurface(localSurf1);
            }

            else if (direction == OrientDirection.Right)
            {
                // Mirror of the Left branch: every W and HorHeight offset is subtracted from x
                // instead of added.
                var localSurf1 = new List<double[]>
                {
                    new []{offsetX + x, offsetY + y + H / 2, 0.0},
                    new []{offsetX + x, offsetY + y - H / 2, 0.0},
                    new []{offsetX + x - W, offsetY + y - H / 2, 0.0},
                    new []{offsetX + x - W, offsetY + y + H / 2, 0.0}
                };
                var localSurf2 = new List<double[]>
                {
                    new []{offsetX + x - W, offsetY + y + HorWidth / 2, 0.0},
                    new []{offsetX + x - W - HorHeight, offsetY + y + HorWidth / 2, 0.0},
                    new []{offsetX + x - W - HorHeight, offsetY + y - HorWidth / 2, 0.0},
                    new []{offsetX + x - W, offsetY + y - HorWidth / 2, 0.0}
                };

                _drawer.DrawSurface(localSurf2);
                _drawer.DrawSurface(localSurf1);
            }

            else if (direction == OrientDirection.Up)
            {
                // For Up and Down, H runs along x and W along y. Up builds the stem towards −y.
                var localSurf1 = new List<double[]>
                {
                    new []{offsetX + x - H / 2, offsetY + y , 0.0},
                    new []{offsetX + x + H / 2, offsetY + y , 0.0},
                    new []{offsetX + x + H / 2, offsetY + y - W, 0.0},
                    new []{offsetX + x - H / 2, offsetY + y - W, 0.0}
                };
                var localSurf2 = new List<double[]>
                {
                    new []{offsetX + x - HorWidth / 2, offsetY + y - W, 0.0},
                    new []{offsetX + x - HorWidth / 2, offsetY + y - W - HorHeight, 0.0},
                    new []{offsetX + x + HorWidth / 2, offsetY + y - W - HorHeight, 0.0},
                    new []{offsetX + x + HorWidth / 2, offsetY + y - W, 0.0}
                };

                _drawer.DrawSurface(localSurf2);
                _drawer.DrawSurface(localSurf1);
            }

            else if (direction == OrientDirection.Down)
            {
                // Down mirrors Up, with the stem and cross piece extending towards +y.
                var localSurf1 = new List<double[]>
                {
                    new []{offsetX + x - H / 2, offsetY + y , 0.0},
                    new []{offsetX + x + H / 2, offsetY + y , 0.0},
                    new []{offsetX + x + H / 2, offsetY + y + W, 0.0},
                    new []{offsetX + x - H / 2, offsetY + y + W, 0.0}
                };
                var localSurf2 = new List<double[]>
                {
                    new []{offsetX + x - HorWidth / 2, offsetY + y + W, 0.0},
                    new []{offsetX + x - HorWidth / 2, offsetY + y + W + HorHeight, 0.0},
                    new []{offsetX + x + HorWidth / 2, offsetY + y + W + HorHeight, 0.0},
                    new []{offsetX + x + HorWidth / 2, offsetY + y + W, 0.0}
                };

                _drawer.DrawSurface(localSurf2);
                _drawer.DrawSurface(localSurf1);
            }
        }

        /// <summary>
        /// Builds the same corners as the overload above and passes each through
        /// StiffenerI.RotatePoint, with the anchor as centre and the given angle, before drawing.
        /// </summary>
        public void DrawStiffener(double x, double y, double angle, OrientDirection direction,
            double offsetX = 0, double offsetY = 0)
        {
            // Only the anchor's x and y form the centre; each corner keeps its z = 0 in the array
            // passed along with it.
            var centre = new double[] { offsetX + x, offsetY + y };

            if (direction == OrientDirection.Left)
            {
                var localSurf1 = new List<double[]>
                {
                    StiffenerI.RotatePoint(new double[]{offsetX + x, offsetY + y + H / 2, 0.0}, centre, angle),
                    StiffenerI.RotatePoint(new double[]{offsetX + x, offsetY + y - H / 2, 0.0}, centre, angle),
                    StiffenerI.RotatePoint(new double[]{offsetX + x + W, offsetY + y - H / 2, 0.0}, centre, angle),
                    StiffenerI.RotatePoint(new double[]{offsetX + x + W, offsetY + y + H / 2, 0.0}, centre, angle)
                };

                // Cross piece corners are built unrotated at the stem's far end, exactly as in the
                // axis-aligned form, and only then passed to RotatePoint.
                var localSurf2 = new List<double[]>
                {
                    StiffenerI.RotatePoint(new double[]{offsetX + x + W, offsetY + y + HorWidth / 2, 0.0}, centre, angle),
                    StiffenerI.RotatePoint(new double[]{offsetX + x + W + HorHeight, offsetY + y + HorWidth / 2, 0.0}, centre, angle),
                    StiffenerI.RotatePoint(new double[]{offsetX + x + W + HorHeight, offsetY + y - HorWidth / 2, 0.0}, centre, angle),
                    StiffenerI.RotatePoint(new double[]{offsetX + x + W, offsetY + y - HorWidth / 2, 0.0}, centre, angle)
                };

                _drawer.DrawSurface(localSurf2);
                _drawer.DrawSurface(localSurf1);
            }

            else if (direction == OrientDirection.Right)
            {
                // Right branch: the same corners as its axis-aligned counterpart, each sent
                // through RotatePoint with the same centre and angle.
                var localSurf1 = new List<double[]>
                {
                    StiffenerI.RotatePoint(new double[]{offsetX + x, offsetY + y + H / 2, 0.0}, centre, angle),
                    StiffenerI.RotatePoint(new double[]{offsetX + x, offsetY + y - H / 2, 0.0}, centre, angle),
                    StiffenerI.RotatePoint(new double[]{offsetX + x - W, offsetY + y - H / 2, 0.0}, centre, angle),
                    StiffenerI.RotatePoint(new double[]{offsetX + x - W, offsetY + y + H / 2, 0.0}, centre, angle)
                };
                var localSurf2 = new List<double[]>
                {
                    StiffenerI.RotatePoint(new double[]{offsetX + x - W, offsetY + y + HorWidth / 2, 0.0}, centre, angle),
                    StiffenerI.RotatePoint(new double[]{offsetX + x - W - HorHeight, offsetY + y + HorWidth / 2, 0.0}, centre, angle),
                    StiffenerI.RotatePoint(new double[]{offsetX + x - W - HorHeight, offsetY + y - HorWidth / 2, 0.0}, centre, angle),
                    StiffenerI.RotatePoint(new double[]{offsetX + x - W, offsetY + y - HorWidth / 2, 0.0}, centre, angle)
                };

                _drawer.DrawSurface(localSurf2);
                _drawer.DrawSurface(localSurf1);
            }

            else if (direction == OrientDirection.Up)
            {
                // Up branch: H along x and W towards −y before rotation.
                var localSurf1 = new List<double[]>
                {
                    StiffenerI.RotatePoint(new double[]{offsetX + x - H / 2, offsetY + y , 0.0}, centre, angle),
                    StiffenerI.RotatePoint(new double[]{offsetX + x + H / 2, offsetY + y , 0.0}, centre, angle),
                    StiffenerI.RotatePoint(new double[]{offsetX + x + H / 2, offsetY + y - W, 0.0}, centre, angle),
                    StiffenerI.RotatePoint(new double[]{offsetX + x - H / 2, offsetY + y - W, 0.0}, centre, angle)
                };
                var localSurf2 = new List<double[]>
                {
                    StiffenerI.RotatePoint(new double[]{offsetX + x - HorWidth / 2, offsetY + y - W, 0.0}, centre, angle),
                    StiffenerI.RotatePoint(new double[]{offsetX + x - HorWidth / 2, offsetY + y - W - HorHeight, 0.0}, centre, angle),
                    StiffenerI.RotatePoint(new double[]{offsetX + x + HorWidth / 2, offsetY + y - W - HorHeight, 0.0}, centre, angle),
                    StiffenerI.RotatePoint(new double[]{offsetX + x + HorWidth / 2, offsetY + y - W, 0.0}, centre, angle)
                };

                _drawer.DrawSurface(localSurf2);
                _drawer.DrawSurface(localSurf1);
            }

            else if (direction == OrientDirection.Down)
            {
                // Down branch: W towards +y before rotation; the cross piece is again drawn first.
                var localSurf1 = new List<double[]>
                {
                    StiffenerI.RotatePoint(new double[]{offsetX + x - H / 2, offsetY + y , 0.0}, centre, angle),
                    StiffenerI.RotatePoint(new double[]{offsetX + x + H / 2, offsetY + y , 0.0}, centre, angle),
                    StiffenerI.RotatePoint(new double[]{offsetX + x + H / 2, offsetY + y + W, 0.0}, centre, angle),
                    StiffenerI.RotatePoint(new double[]{offsetX + x - H / 2, offsetY + y + W, 0.0}, centre, angle)
                };
                var localSurf2 = new List<double[]>
                {
                    StiffenerI.RotatePoint(new double[]{offsetX + x - HorWidth / 2, offsetY + y + W, 0.0}, centre, angle),
                    StiffenerI.RotatePoint(new double[]{offsetX + x - HorWidth / 2, offsetY + y + W + HorHeight, 0.0}, centre, angle),
                    StiffenerI.RotatePoint(new double[]{offsetX + x + HorWidth / 2, offsetY + y + W + HorHeight, 0.0}, centre, angle),
                    StiffenerI.RotatePoint(new double[]{offsetX + x + HorWidth / 2, offsetY + y + W, 0.0}, centre, angle)
                };

                _drawer.DrawSurface(localSurf2);
                _drawer.DrawSurface(localSurf1);
            }
        }

        /// <summary>
        /// Two stiffeners are equal when all four sizes match, with 1e-10 passed to IsEqual for
        /// each. The drawer is not compared, and null or any non-StiffenerT object gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var shape = obj as StiffenerT;
            if (shape == null) return false;
            return H.IsEqual(shape.H, 1e-10) && W.IsEqual(shape.W, 1e-10) 
                && HorHeight.IsEqual(shape.HorHeight, 1e-10) && HorWidth.IsEqual(shape.HorWidth, 1e-10);
        }
    }
}
