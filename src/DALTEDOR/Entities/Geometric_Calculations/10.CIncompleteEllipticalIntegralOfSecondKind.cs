/*
 * Computes the incomplete elliptic integral of the second kind from an angle in radians and a
 * modulus k by combining two symmetric integrals, Rf and RD. Each helper is evaluated by
 * repeatedly shrinking its three arguments toward a common mean and then applying a fixed
 * polynomial correction. The public method is the entry point; the two helpers share no state.
 */
using System;

namespace DALTEDOR.Entities.Geometric_Calculations
{
	public sealed class CIncompleteEllipticalIntegralOfSecondKind
    {
	    /// <summary>
	    /// Both helpers get cos² of the angle, 1 − k²·sin² and 1. Worked example: angle π/2 and k 0
	    /// leave only the first term, Rf(≈0, 1, 1), which gives about 1.5708. The second argument
	    /// must stay non-negative, which needs |k·sin(angle)| ≤ 1, or Math.Sqrt yields NaN.
	    /// </summary>
	    public static double IncompleteEllipticIntegralSecondKind(double angle, double k)
		{
			double returnValue =Math.Sin(angle) * Rf(Math.Pow(Math.Cos(angle), 2), 1 - Math.Pow(k, 2) * Math.Pow(Math.Sin(angle), 2), 1) - (1.0 / 3.0) * Math.Pow(k, 2) * Math.Pow(Math.Sin(angle), 3) * RD(Math.Pow(Math.Cos(angle), 2), 1 - Math.Pow(k, 2) * Math.Pow(Math.Sin(angle), 2), 1);

			return returnValue;
		}

		private static double Rf(double x, double y, double z)
		{
			double returnValue = 0;
			double A0 = 0, An = 0, lambda = 0, Xn = 0, Yn = 0, Zn = 0;

			double RE = 0.0000001;

            // Each pass replaces x, y and z by a quarter of each plus the same lambda, pulling the
            // three together; for Rf(1, 1, 1) the first pass already gives zero deviations and the
            // result 1.
            do
			{
				lambda = Math.Sqrt(x * y) + Math.Sqrt(y * z) + Math.Sqrt(z * x);
				x = (x + lambda) / 4.0;
				y = (y + lambda) / 4.0;
				z = (z + lambda) / 4.0;
				A0 = (x + y + z) / 3.0;
				Xn = 1 - (x / A0);
				Yn = 1 - (y / A0);
				Zn = 1 - (z / A0);

			} while (Math.Max(Math.Max(Math.Abs(Xn), Math.Abs(Yn)), Math.Abs(Zn)) > RE);

			double E2 = 0, E3 = 0;

			E2 = Xn * Yn + Yn * Zn + Zn * Xn;
			E3 = Yn * Xn * Zn;

			An = 1 - (0.1 * E2) + (0.07142857142857142 * E3) + (0.041666666666666664 * Math.Pow(E2, 2)) - (0.06818181818181818 * E2 * E3) - (0.024038461538461538 * Math.Pow(E2, 3)) + (0.028846153846153848 * Math.Pow(E3, 2)) + (0.0625 * Math.Pow(E2, 2) * E3);

			An = An*(1 / Math.Sqrt(A0));

			returnValue = An;

			return returnValue;
		}

		private static double RD(double X, double Y, double Z)
		{
			double returnValue = 0;
			double A0 = 0, An = 0, ek = 0, En = 0, lambda = 0, M = 0, Xn = 0, Yn = 0, Zn = 0;

			En = 0.000000001;
			ek = 1;
			A0 = 0;

			do
			{
				lambda = Math.Sqrt(X*Y) + Math.Sqrt(Y*Z) + Math.Sqrt(Z*X);
				
				// A0 collects the term dropped at each step, weighted by ek, which is quartered
				// every pass; the result is three times this sum plus the polynomial term scaled
				// by the final ek.
				A0 = A0 + (ek / (Math.Sqrt(Z) * (Z + lambda)));

				ek = ek / 4.0;
				X = (X + lambda) / 4.0;
				Y = (Y + lambda) / 4.0;
				Z = (Z + lambda) / 4.0;

				M = (X + Y + 3 * Z) / 5.0;

				Xn = 1 - (X / M);
				Yn = 1 - (Y / M);
				Zn = 1 - (Z / M);

			} while (Math.Max(Math.Max(Math.Abs(Xn), Math.Abs(Yn)), Math.Abs(Zn)) > En);

			double E2 = 0, E3 = 0, E4 = 0, E5 = 0, E6 = 0;

			E2 = Xn * Yn + Yn * Zn + 3 * Math.Pow(Zn, 2) + 2 * Zn * Xn + Xn * Zn + 2 * Yn * Zn;
			E3 = Math.Pow(Zn, 3) + Xn * Math.Pow(Zn, 2) + 3 * Xn * Yn * Zn + 2 * Yn * Math.Pow(Zn, 2) + Yn * Math.Pow(Zn, 2) + 2 * Xn * Math.Pow(Zn, 2);
			E4 = Yn * Math.Pow(Zn, 3) + Xn * Math.Pow(Zn, 3) + Xn * Yn * Math.Pow(Zn, 2) + 2 * Xn * Yn * Math.Pow(Zn, 2);
			E5 = Xn * Yn * Math.Pow(Zn, 3);


			E6 = 1 - (0.21428571428571427 * E2) + (0.16666666666666666 * E3) + (0.10227272727272728 * Math.Pow(E2, 2)) - (0.13636363636363635 * E4) - (0.17307692307692307 * E2 * E3) + (0.11538461538461539 * E5) - (0.0625 * Math.Pow(E2, 3)) + (0.075 * Math.Pow(E3, 2)) + (0.15 * E2 * E4) + (0.16544117647058823 * Math.Pow(E2, 2) * E3) - (0.1323529411764706 * (E3 * E4 + E2 * E5));

			An = 3 * A0 + ek * E6 / (M * Math.Sqrt(M));

			returnValue = An;

			return returnValue;
		}
	}
}
