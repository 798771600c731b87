/*
 * Finds a root of a one-variable function by Newton's method, estimating the slope with a forward
 * difference instead of an analytic derivative.
 */
using System;

namespace DALTEDOR.Model.FemLoads
{
    public static class EqationMethodNewton
    {
        public static double Solve(IValue function, double firstIterration, double accuracy = 1e-06)
        {
            double solution = firstIterration;
            double dsolution = 1;

            do
            {
                double newSolution = solution - function.Value(solution) / Derivative(function, solution);
                // Stops on relative change: stepping from 100 to 99 gives |−1/99| ≈ 0.0101, still
                // above the default 1e-06, so the loop goes on; no iteration count limits it.
                dsolution = Math.Abs((newSolution - solution) / newSolution);
                solution = newSolution;
            } while (dsolution >= accuracy);

            return solution;
        }

        public static double Derivative(IValue function, double x, double accuracy = 1e-06)
        {
            return (function.Value(x + accuracy) - function.Value(x)) / accuracy;
        }
    }
}
