/*
 * Computes section moduli of standard cross-sections from their dimensions. The elastic ones (Sp,
 * Sx, Sy) divide a second moment of area by the distance to the extreme fibre. The plastic ones
 * (Zx, Zy, Zz, Zp) sum first moments of area about the axis that halves the area. Most methods are
 * closed-form expressions over the passed sizes. The Sx methods and the rectangular-tube Sy share
 * one helper that subtracts a centred inner void from an outer rectangle. CalculatePlasticModulus
 * handles any set of rectangles numerically, finding the halving axis by bisection.
 */
using System;
using System.Linq;

namespace Entity.Shapes
{
    public static class ShapePropertiesCalculator
    {
        /// <summary>
        /// Divides the tube's second moment of area, π(D⁴ − d⁴)/64 with d = D − 2t, by the outer
        /// radius. Example: D = 0.1 and t = 0.01 give d = 0.08, and π·5.904e-5/3.2 ≈ 5.80e-5.
        /// </summary>
        public static double CalculateSpForCircularTube(double diameter, double thickness)
        {
            var radius = diameter / 2.0;
            var Sp = Math.PI * (Math.Pow(diameter, 4) - Math.Pow(diameter - 2 * thickness, 4)) / (64.0 * radius); // step statical moment
            return Sp;
        }
        /// <summary>
        /// Elastic modulus of an outer height × width rectangle with a centred innerHeight ×
        /// innerWidth void, bent about the axis across height. It is (b·h³ − bi·hi³)/12 divided by
        /// h/2, which reduces the outer term to b·h²/6.
        /// </summary>
        private static double CalculateSpForBoxShapes(double height, double width, double innerHeight, double innerWidth)
        {
            var Sp = width * Math.Pow(height, 2) / 6 - innerWidth * Math.Pow(innerHeight, 3) / (6 * height); // step statical moment

            return Sp;
        }

        public static double CalculateSxForRectangularTube(double height, double width, double tf, double tw)
        {
            double innerWidth = width - 2 * tw;
            double innerHeight = height - 2 * tf;

            var Sx = CalculateSpForBoxShapes(height, width, innerHeight, innerWidth);

            return Sx;
        }
        /// <summary>
        /// Passes width as the height argument and height as the width argument, so the helper
        /// bends the tube about the other axis. One thickness is used for all four walls.
        /// </summary>
        public static double CalculateSyForRectangularTube(double height, double width, double thickness)
        {
            double innerWidth = width - 2 * thickness;
            double innerHeight = height - 2 * thickness;

            var Sy = CalculateSpForBoxShapes(width, height, innerWidth, innerHeight);

            return Sy;
        }

        /// <summary>
        /// The void is width − tw wide because the two gaps beside the web add up to one rectangle
        /// of that width. About this axis it has the same second moment.
        /// </summary>
        public static double CalculateSxForIBeam(double height, double width, double tf, double tw)
        {
            double innerWidth = width - tw;
            double innerHeight = height - 2 * tf;

            var Sx = CalculateSpForBoxShapes(height, width, innerHeight, innerWidth);

            return Sx;
        }

        /// <summary>
        /// Sums the web's second moment (innerHeight·tw³/12) and both flanges' (tf·width³/12) about
        /// the web centreline, then divides by width/2, the distance to the flange tips.
        /// </summary>
        public static double CalculateSyForIBeam(double height, double width, double tf, double tw)
        {
            double innerHeight = height - 2 * tf;

            var Sy = (innerHeight * Math.Pow(tw, 3) / 12 + 2 * (tf * Math.Pow(width, 3) / 12)) / (width / 2);

            return Sy;
        }
        /// <summary>
        /// Uses the same void reduction as the I-beam: for bending about this axis only the total
        /// gap width counts, not which side of the web it lies on.
        /// </summary>
        public static double CalculateSxForCBeam(double height, double width, double tf, double tw)
        {
            double innerWidth = width - tw;
            double innerHeight = height - 2 * tf;

            var Sx = CalculateSpForBoxShapes(height, width, innerHeight, innerWidth);

            return Sx;
        }
        public static double CalculateSyForCBeam(double height, double width, double tf, double tw)
        {
            double innerHeight = height - 2 * tf;
            double square = 2 * width * tf + innerHeight * tw;

            // xc is the centroid's distance from the back of the web: the first moment of both
            // flanges and the web divided by the area. The denominator expands to twice the area
            // held in square.
            double xc = (2 * tf * Math.Pow(width, 2) + innerHeight * Math.Pow(tw, 2)) / (2 * width * height - 2 * innerHeight * (width - tw));
            // Takes each rectangle's moment about the web back (the b³t/3 form) and shifts it to
            // the centroid by subtracting area·xc². Dividing by width − xc then uses the far
            // flange tips as the extreme fibre.
            double Iy = (2 * tf * Math.Pow(width, 3) + innerHeight * Math.Pow(tw, 3)) / 3 - square * Math.Pow(xc, 2); // second axial momoment about y
            double Sy = Iy / (width - xc);
            return Sy;
        }

        /// <summary>
        /// Plastic modulus of the full rectangle, width·height²/4, minus that of the void. The
        /// void's width is reduced by 2·heightThickness and its half-height by widthThickness.
        /// </summary>
        public static double CalculateZxForRectangularTube(double height, double width, double heightThickness, double widthThickness)
        {
            double py = height;
            double pz = width;

            var Zx = pz * Math.Pow(py, 2) / 4 - (pz - 2 * heightThickness) * Math.Pow(py / 2 - widthThickness, 2);

            return Zx;
        }
        /// <summary>
        /// Uniform-wall form of the overload above, with both thicknesses equal to t.
        /// </summary>
        public static double CalculateZxForRectangularTube(double height, double width, double t)
        {
            double py = height;
            double pz = width;

            var Zx = pz * Math.Pow(py, 2) / 4 - (pz - 2 * t) * Math.Pow(py / 2 - t, 2);

            return Zx;
        }

        /// <summary>
        /// A solid circle has plastic modulus D³/6, so the tube's value is the outer value minus
        /// the inner one.
        /// </summary>
        public static double CalculateZpForCircularTube(double diameter, double thickness)
        {
            double innerDiameter = diameter - 2 * thickness;

            var Zp = (Math.Pow(diameter, 3) - Math.Pow(innerDiameter, 3)) / 6.0;

            return Zp;
        }

        /// <summary>
        /// Each flange area, width·tf, sits (height − tf)/2 from the mid-axis on either side, which
        /// gives width·tf·(height − tf). The web adds tw·innerHeight²/4.
        /// </summary>
        public static double CalculateZyForIBeam(double height, double width, double tf, double tw)
        {
            var Zy = width * tf * (height - tf) + 0.25 * tw * Math.Pow(height - 2 * tf, 2);

            return Zy;
        }

        public static double CalculateZyForIBeamWithFillets(double height, double width, double tf, double tw, double filletSize)
        {
            // Half of the total fillet area is added to each flange's area, so the fillets act at
            // the flange lever arm.
            var Zy = (width * tf + GetIBeamWebFilletFullArea(filletSize) / 2) * (height - tf) + 0.25 * tw * Math.Pow(height - 2 * tf, 2);

            return Zy;
        }

        /// <summary>
        /// Returns (4 − π)·filletSize²: a square of side 2r minus its inscribed circle, which
        /// equals four corner fillets of radius r together. Example: r = 0.01 gives 4e-4 −
        /// 3.1416e-4 ≈ 8.58e-5.
        /// </summary>
        public static double GetIBeamWebFilletFullArea(double filletSize)
        {
            double side = filletSize * 2;
            double squareArea = side * side;

            double circleArea = Math.PI * side * side / 4;
            double triangeArea = (squareArea - circleArea);

            return triangeArea;
        }

        public static double CalculateZyForCBeam(double height, double width, double tf, double tw)
        {
            // (height² − innerHeight²)/4 equals tf·(height − tf), so the flange term matches the
            // I-beam form, and the web adds tw·innerHeight²/4.
            double innerHeight = height - 2 * tf;

            double squareInner = Math.Pow(innerHeight, 2) / 4;
            double squareFull = (Math.Pow(height, 2) - Math.Pow(innerHeight, 2)) / 4;
            return tw * squareInner + width * squareFull;
        }

        public static double CalculateZzForIBeam(double height, double width, double tf, double tw)
        {
            // Each flange contributes tf·width²/4 and the web contributes innerHeight·tw²/4, all
            // measured from the web centreline.
            var Zz = (height - 2 * tf) * Math.Pow(tw, 2) / 4 + 2 * (tf * Math.Pow(width, 2)) / 4;

            return Zz;
        }

        /// <summary>
        /// The centroid offset r(10 − 3π)/(3(4 − π)) works out to about 0.2234·r.
        /// </summary>
        public static double CalculateZzForIBeamWithFillets(double height, double width, double tf, double tw, double filletSize)
        {
            // Fillet area acts at half the web thickness plus the fillet centroid offset from the web face.
            var Zz = (height - 2 * tf) * Math.Pow(tw, 2) / 4 + 2 * (tf * Math.Pow(width, 2)) / 4 + GetIBeamWebFilletFullArea(filletSize) * (tw / 2 + filletSize * (10 - 3 * Math.PI) / (3 * (4 - Math.PI)));

            return Zz;
        }

        public static double CalculateZzForCBeam(double height, double width, double tf, double tw)
        {
            double innerHeight = height - 2 * tf;
            double area = 2 * width * tf + innerHeight * tw;

            // Plastic neutral axis measured from the back of the web: in the flanges when they
            // hold half the area beyond it, otherwise in the web.
            double xp = width - area / (4 * tf);
            // In the flange case, 2·tf·(width − xp) = area/2. If that places the axis inside the
            // web, xp is recomputed so that height·xp = area/2.
            if (xp < tw)
                xp = area / (2 * height);

            // Each flange gives tf·d²/2 on each side of the axis, doubled for two flanges. The web
            // is split only when xp < tw; otherwise it lies wholly behind the axis at lever xp −
            // tw/2. Example: h = 0.2, b = 0.08, tf = 0.01 and tw = 0.006 give area 0.00268 and xp
            // = 0.013, so Zz ≈ 4.658e-5 + 1.08e-5 = 5.74e-5.
            double flanges = tf * (Math.Pow(width - xp, 2) + Math.Pow(xp, 2));
            double web = xp < tw
                ? innerHeight * (Math.Pow(tw - xp, 2) + Math.Pow(xp, 2)) / 2
                : innerHeight * tw * (xp - tw / 2);
            var Zz = flanges + web;

            return Zz;
        }

        /// <summary>
        /// Plastic section modulus of a section made of rectangles {y0, y1, z0, z1}, for fibres
        /// along Y (alongY) or along Z: the first moments of area on both sides of the axis that
        /// halves the area.
        /// </summary>
        public static double CalculatePlasticModulus(double[][] rectangles, bool alongY)
        {
            // Each rectangle becomes {start, end, thickness} along the chosen fibre direction.
            // Every entry needs at least four values, and an empty array makes Min below throw.
            var parts = rectangles.Select(r => alongY ? new[] { r[0], r[1], r[3] - r[2] } : new[] { r[2], r[3], r[1] - r[0] }).ToList();
            double halfArea = parts.Sum(p => (p[1] - p[0]) * p[2]) / 2;
            double low = parts.Min(p => p[0]);
            double high = parts.Max(p => p[1]);
            // The loop always runs all 100 halvings of [low, high], which shrinks the bracket far
            // below double precision. below is the area lying before mid.
            for (int i = 0; i < 100; i++)
            {
                double mid = (low + high) / 2;
                double below = parts.Sum(p => Math.Max(0, Math.Min(p[1], mid) - p[0]) * p[2]);
                if (below < halfArea) low = mid;
                else high = mid;
            }

            double axis = (low + high) / 2;
            // Integral of |x - axis| over [a, b] is (s(b) (b - axis)^2 - s(a) (a - axis)^2) / 2.
            return parts.Sum(p => p[2] * (Math.Sign(p[1] - axis) * Math.Pow(p[1] - axis, 2) - Math.Sign(p[0] - axis) * Math.Pow(p[0] - axis, 2)) / 2);
        }
    }
}
