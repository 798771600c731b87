/*
 * Models a rectangular stiffener cross-section whose two sizes live in a shared array, and draws
 * it as a four-corner surface at z = 0 through an injected shape drawer. H is the size across the
 * attach point and W is the length reaching away from it. The orientation chooses which way W
 * points. The angled overload also turns every corner about the attach point with RotatePoint.
 * Clones reuse the same drawer reference, SetDrawer can swap it, and equality looks only at H and
 * W.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ModelInterface.Shape;
using ModelInterface;
using CommonInterfaces;
using SharedResources;

namespace Entity.Shapes
{
    public class StiffenerI : IStiffener
    {
        /// <summary>
        /// Index 0 backs H and index 1 backs W. GetProperties can replace this array, and H and W
        /// then read indices 0 and 1 of whatever array was set.
        /// </summary>
        protected double[] Dimensions;
        /// <summary>
        /// Names that pair with Dimensions by index, so the order must match it.
        /// </summary>
        protected string[] DimensionsNames;
        private IShapeDrawer _drawer;
        public double H
        {
            get { return Dimensions[0]; }
            // A zero or negative value is dropped without notice and the previous H stays.
            set
            {
                if (value > 0)
                {
                    Dimensions[0] = value;
                }

            }

        }
        public double W
        {
            get { return Dimensions[1]; }
            // Same rule as H: only positive values are stored.
            set
            {
                if (value > 0)
                {
                    Dimensions[1] = value;
                }
            }
        }
        

        public StiffenerI(IShapeDrawer drawer)
        {
            _drawer = drawer;
            Dimensions = new double[2];
            DimensionsNames = new string[]
            {
                "Thickness",
                "Hst"
            };
         

            // These go through the setters. With these defaults, a Right draw at (0,0) spans x
            // from 0 to 0.08 and y from -0.01 to 0.01.
            H = 0.02;
            W = 0.08;
        }
        public double[] GetProperties
        {
            get
            {
                // Hands out the live array rather than a copy, so writing to it changes H and W
                // and skips the positive-value check.
                return Dimensions;
            }
            set { Dimensions = value; }
        }
        public string[] GetNames
        {
            get
            {
                return DimensionsNames;
            }
            set { DimensionsNames = value; }
        }
        public StiffenersType Type
        {
            get
            {
                return (StiffenersType.ShapedIStiffener);
            }
        }

        public Bitmap GetPicture
        {
            get { return Properties.Resources.Shape2; }
        }

        /// <summary>
        /// Right and Left centre H on y and run W along +x or -x. Up and Down centre H on x and run
        /// W along +y or -y. The offsets shift every corner, and a direction outside these four
        /// draws nothing.
        /// </summary>
        public void DrawStiffener(double x, double y, OrientDirection direction, double offsetX = 0.0, double offsetY = 0.0)
        {
            if (direction == OrientDirection.Right)
            {
                List<double[]> pts = new List<double[]>()
                {
                     new double[]{offsetX+x,offsetY+y+H/2,0},
                     new double[]{offsetX+x,offsetY+y-H/2,0},
                     new double[]{offsetX+x+W,offsetY+y-H/2,0},
                     new double[]{offsetX+x+W,offsetY+y+H/2,0},
                };
                _drawer.DrawSurface(pts);
            }
            else if (direction == OrientDirection.Left)
            {
                List<double[]> pts = new List<double[]>()
                {
                     new double[]{offsetX+x,offsetY+y+H/2,0},
                     new double[]{offsetX+x,offsetY+y-H/2,0},
                     new double[]{offsetX+x-W,offsetY+y-H/2,0},
                     new double[]{offsetX+x-W,offsetY+y+H/2,0},
                };
                _drawer.DrawSurface(pts);
            }
            else if (direction == OrientDirection.Down)
            {
                List<double[]> pts = new List<double[]>()
                {
                     new double[]{offsetX+x-H/2,offsetY+y,0},
                     new double[]{offsetX+x+H/2,offsetY+y,0},
                     new double[]{offsetX+x+H/2,offsetY+y-W,0},
                     new double[]{offsetX+x-H/2,offsetY+y-W,0},
                };
                _drawer.DrawSurface(pts);
            }
            else if (direction == OrientDirection.Up)
            {
                List<double[]> pts = new List<double[]>()
                {
                     new double[]{offsetX+x-H/2,offsetY+y,0},
                     new double[]{offsetX+x+H/2,offsetY+y,0},
                     new double[]{offsetX+x+H/2,offsetY+y+W,0},
                     new double[]{offsetX+x-H/2,offsetY+y+W,0},
                };
                _drawer.DrawSurface(pts);
            }
        }

        public void DrawStiffener(double x, double y, double angle, OrientDirection direction, double offsetX = 0.0, double offsetY = 0.0)
        {
            // The pivot is the offset attach point, which is the same point the unrotated corners
            // are built around.
            double[] center = new double[2] { offsetX + x, offsetY + y };

            // The corners match the unrotated overload and are then turned by angle in radians. A
            // positive angle turns counterclockwise when y points up.
            if (direction == OrientDirection.Right)
            {
                List<double[]> pts = new List<double[]>()
                {
                     RotatePoint(new double[]{offsetX+x,offsetY+y+H/2,0},center,angle),
                     RotatePoint(new double[]{offsetX+x,offsetY+y-H/2,0},center,angle),
                     RotatePoint(new double[]{offsetX+x+W,offsetY+y-H/2,0},center,angle),
                     RotatePoint(new double[]{offsetX+x+W,offsetY+y+H/2,0},center,angle)
                };
                _drawer.DrawSurface(pts);
            }
            else if (direction == OrientDirection.Left)
            {
                List<double[]> pts = new List<double[]>()
                {
                     RotatePoint(new double[]{offsetX+x,offsetY+y+H/2,0},center,angle),
                     RotatePoint(new double[]{offsetX+x,offsetY+y-H/2,0},center,angle),
                     RotatePoint(new double[]{offsetX+x-W,offsetY+y-H/2,0},center,angle),
                     RotatePoint(new double[]{offsetX+x-W,offsetY+y+H/2,0},center,angle)
                };
                _drawer.DrawSurface(pts);
            }
            else if (direction == OrientDirection.Down)
            {
                List<double[]> pts = new List<double[]>()
                {
                     RotatePoint(new double[]{offsetX+x-H/2,offsetY+y,0},center,angle),
                     RotatePoint(new double[]{offsetX+x+H/2,offsetY+y,0},center,angle),
                     RotatePoint(new double[]{offsetX+x+H/2,offsetY+y-W,0},center,angle),
                     RotatePoint(new double[]{offsetX+x-H/2,offsetY+y-W,0},center,angle)
                };
                _drawer.DrawSurface(pts);
            }
            else if (direction == OrientDirection.Up)
            {
                List<double[]> pts = new List<double[]>()
                {
                     RotatePoint(new double[]{offsetX+x-H/2,offsetY+y,0},center,angle),
                     RotatePoint(new double[]{offsetX+x+H/2,offsetY+y,0},center,angle),
                     RotatePoint(new double[]{offsetX+x+H/2,offsetY+y+W,0},center,angle),
                     RotatePoint(new double[]{offsetX+x-H/2,offsetY+y+W,0},center,angle)
                };
                _drawer.DrawSurface(pts);
            }
        }

        /// <summary>
        /// Explicit interface member that forwards to the typed Clone below, so callers holding an
        /// IStiffener get the same copy.
        /// </summary>
        IStiffener IStiffener.Clone()
        {
            return Clone();
        }
        public void SetDrawer(IShapeDrawer drawer) { _drawer = drawer; }

        public StiffenerI Clone()
        {
            
            // Sizes are copied through the setters. GetNames is not carried over, so the clone
            // gets the default names.
            StiffenerI clone = new StiffenerI(_drawer)
            {
                H = this.H,
                W = this.W
            };
            return clone;
        }

        /// <summary>
        /// Standard 2D rotation about rotationCenter, and the result's z is 0 whatever the input z
        /// was. For example, point (1,0) about (0,0) with theta = π/2 gives about (0,1).
        /// </summary>
        public static double[] RotatePoint(double[] point, double[] rotationCenter,double theta)
        {
            double[] res=new double[3];

            res[0] = Math.Cos(theta) * (point[0] - rotationCenter[0]) - Math.Sin(theta) * (point[1] - rotationCenter[1]) + rotationCenter[0];
            res[1] = Math.Sin(theta) * (point[0] - rotationCenter[0]) + Math.Cos(theta) * (point[1] - rotationCenter[1]) + rotationCenter[1];

            return res;
        }

        public override bool Equals(object obj)
        {
            // Anything that is not a StiffenerI, including null, is unequal.
            if (!(obj is StiffenerI other))
                return false;

            // Only H and W are compared, at tolerance 1e-10, and the drawer and names are ignored.
            return H.IsEqual(other.H, 1e-10) &&
                   W.IsEqual(other.W, 1e-10);
        }
    }
}
