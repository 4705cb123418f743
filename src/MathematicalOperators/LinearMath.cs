// Numeric helpers for the peak measurements: linear interpolation and the least-squares line.
using System.Collections.Generic;

namespace MathematicalOperators
{
    /// <summary>
    /// Straight-line arithmetic.
    /// </summary>
    public static class LinearMath
    {
        /// <summary>
        /// The value at x on the line through (x1, y1) and (x2, y2); y1 when x1 equals x2.
        /// </summary>
        public static double Interpolate(double x1, double y1, double x2, double y2, double x)
        {
            if (x1 == x2)
                return y1;
            return y1 + (x - x1) / (x2 - x1) * (y2 - y1);
        }

        /// <summary>
        /// The least-squares line through the points. No points give the line 0; points that all
        /// share one x give the flat line at the mean of their y.
        /// </summary>
        public static void LeastSquaresLine(IList<double> x, IList<double> y, out double slope, out double intercept)
        {
            slope = 0;
            intercept = 0;
            int n = x.Count;
            if (n == 0)
                return;

            double meanX = 0;
            double meanY = 0;
            for (int i = 0; i < n; i++)
            {
                meanX += x[i];
                meanY += y[i];
            }
            meanX /= n;
            meanY /= n;

            double sumXX = 0;
            double sumXY = 0;
            for (int i = 0; i < n; i++)
            {
                sumXX += (x[i] - meanX) * (x[i] - meanX);
                sumXY += (x[i] - meanX) * (y[i] - meanY);
            }
            if (sumXX != 0)
                slope = sumXY / sumXX;
            intercept = meanY - slope * meanX;
        }
    }
}
