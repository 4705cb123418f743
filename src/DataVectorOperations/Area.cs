// Peak measurements over a region of a data vector, taken above a straight baseline.
using System;
using System.Collections.Generic;
using System.Linq;
using DataVectorInterfaces;
using MathematicalOperators;

namespace DataVectorOperations
{
    /// <summary>
    /// Peak measurements over a region x1..x2 of a data vector, in x units and in either order.
    /// The region's values are the interpolated values at x1 and x2 and the data points between
    /// them. The baseline points are in x units, -1 marking a point as not given; the baseline is
    /// the least-squares line through the data values at the given points, so it is 0 for none,
    /// flat for one and the line through both for two. A result is left as it was when the
    /// region holds no data.
    /// </summary>
    public static class Area
    {
        /// <summary>
        /// The value at x above the baseline.
        /// </summary>
        public static void InterpHeightCalc(IDataVector dataVector, double x, double base1, double base2, ref double height)
        {
            double[] xData;
            double[] yData;
            if (!VectorTools.GetPoints(dataVector, out xData, out yData))
                return;

            double y = 0;
            VectorTools.ExtractElement(dataVector, x, ref y);
            double slope;
            double intercept;
            GetBaseline(dataVector, new double[] { base1, base2 }, out slope, out intercept);
            height = y - (slope * x + intercept);
        }

        /// <summary>
        /// The trapezoid area above the baseline, taken along increasing x.
        /// </summary>
        public static void AreaCalc(IDataVector dataVector, double x1, double x2, double base1, double base2, ref double area)
        {
            AreaCalc(dataVector, x1, x2, new double[] { base1, base2 }, ref area);
        }

        /// <summary>
        /// The trapezoid area above the baseline through up to six points.
        /// </summary>
        public static void AreaCalc(IDataVector dataVector, double x1, double x2, double base1, double base2,
            double base3, double base4, double base5, double base6, ref double area)
        {
            AreaCalc(dataVector, x1, x2, new double[] { base1, base2, base3, base4, base5, base6 }, ref area);
        }

        /// <summary>
        /// The smallest value in the region above the baseline.
        /// </summary>
        public static void PkMinCalc(IDataVector dataVector, double x1, double x2, double base1, double base2, ref double min)
        {
            double[] xs;
            double[] ys;
            if (GetRegion(dataVector, x1, x2, new double[] { base1, base2 }, out xs, out ys))
                min = ys.Min();
        }

        /// <summary>
        /// The largest value in the region above the baseline.
        /// </summary>
        public static void PkMaxCalc(IDataVector dataVector, double x1, double x2, double base1, double base2, ref double max)
        {
            double[] xs;
            double[] ys;
            if (GetRegion(dataVector, x1, x2, new double[] { base1, base2 }, out xs, out ys))
                max = ys.Max();
        }

        /// <summary>
        /// The mean of the smallest and the largest value in the region above the baseline; with
        /// x1 equal to x2, the value at that x.
        /// </summary>
        public static void PkAvgCalc(IDataVector dataVector, double x1, double x2, double base1, double base2, ref double avg)
        {
            PkAvgCalc(dataVector, x1, x2, new double[] { base1, base2 }, ref avg);
        }

        /// <summary>
        /// PkAvgCalc above the baseline through up to six points.
        /// </summary>
        public static void PkAvgCalc(IDataVector dataVector, double x1, double x2, double base1, double base2,
            double base3, double base4, double base5, double base6, ref double avg)
        {
            PkAvgCalc(dataVector, x1, x2, new double[] { base1, base2, base3, base4, base5, base6 }, ref avg);
        }

        /// <summary>
        /// The x of the largest value in the region above the baseline.
        /// </summary>
        public static void PkLocCalc(IDataVector dataVector, double x1, double x2, double base1, double base2, ref double location)
        {
            double[] xs;
            double[] ys;
            if (GetRegion(dataVector, x1, x2, new double[] { base1, base2 }, out xs, out ys))
                location = xs[Array.IndexOf(ys, ys.Max())];
        }

        /// <summary>
        /// PkLocCalc refined to the vertex of the parabola through the largest point and its two
        /// neighbours; unrefined when the largest point ends the region.
        /// </summary>
        public static void TQPkLocCalc(IDataVector dataVector, double x1, double x2, double base1, double base2, ref double location)
        {
            double[] xs;
            double[] ys;
            if (!GetRegion(dataVector, x1, x2, new double[] { base1, base2 }, out xs, out ys))
                return;

            int top = Array.IndexOf(ys, ys.Max());
            location = xs[top];
            if (top == 0 || top == xs.Length - 1)
                return;

            double dLeft = xs[top] - xs[top - 1];
            double dRight = xs[top] - xs[top + 1];
            double fLeft = ys[top] - ys[top + 1];
            double fRight = ys[top] - ys[top - 1];
            double denominator = dLeft * fLeft - dRight * fRight;
            if (denominator != 0)
                location -= 0.5 * (dLeft * dLeft * fLeft - dRight * dRight * fRight) / denominator;
        }

        /// <summary>
        /// The full width of the region's highest peak at level percent of its height (y itself,
        /// no baseline), from the highest point outwards to the first point below that level on
        /// each side, the crossing interpolated; 0 when a side never falls below it in the region.
        /// </summary>
        public static void PkWidthCalc(IDataVector dataVector, double level, double x1, double x2, ref double width)
        {
            double[] xs;
            double[] ys;
            if (!GetRegion(dataVector, x1, x2, new double[0], out xs, out ys))
                return;

            int top = Array.IndexOf(ys, ys.Max());
            double cut = ys[top] * level / 100;
            int left = top;
            while (left >= 0 && ys[left] >= cut)
                left--;
            int right = top;
            while (right < ys.Length && ys[right] >= cut)
                right++;

            width = 0;
            if (left >= 0 && right < ys.Length)
            {
                width = LinearMath.Interpolate(ys[right - 1], xs[right - 1], ys[right], xs[right], cut)
                      - LinearMath.Interpolate(ys[left], xs[left], ys[left + 1], xs[left + 1], cut);
            }
        }

        /// <summary>
        /// The x, going from x1 towards x2, where y first reaches level percent of the region's
        /// highest y, interpolated.
        /// </summary>
        public static void PkCutonCalc(IDataVector dataVector, double level, double x1, double x2, ref double x)
        {
            double[] xs;
            double[] ys;
            if (!GetRegion(dataVector, x1, x2, new double[0], out xs, out ys))
                return;

            if (x1 > x2)
            {
                Array.Reverse(xs);
                Array.Reverse(ys);
            }
            double cut = ys.Max() * level / 100;
            for (int i = 0; i < ys.Length; i++)
            {
                if (ys[i] >= cut)
                {
                    x = (i == 0) ? xs[0] : LinearMath.Interpolate(ys[i - 1], xs[i - 1], ys[i], xs[i], cut);
                    return;
                }
            }
        }

        /// <summary>
        /// The half width at level percent of the Gaussian that has the region's highest y as its
        /// height H and the region's area A (both of y itself, no baseline):
        /// sigma = A / (H * sqrt(2 pi)), width = sigma * sqrt(2 ln(100 / level)).
        /// </summary>
        public static void GaussHalfWidthCalc(IDataVector dataVector, double level, double x1, double x2, ref double width)
        {
            double[] xs;
            double[] ys;
            if (!GetRegion(dataVector, x1, x2, new double[0], out xs, out ys))
                return;

            double sigma = Trapezoid(xs, ys) / (ys.Max() * Math.Sqrt(2 * Math.PI));
            width = sigma * Math.Sqrt(2 * Math.Log(100 / level));
        }

        private static void AreaCalc(IDataVector dataVector, double x1, double x2, double[] basePoints, ref double area)
        {
            double[] xs;
            double[] ys;
            if (GetRegion(dataVector, x1, x2, basePoints, out xs, out ys))
                area = Trapezoid(xs, ys);
        }

        private static void PkAvgCalc(IDataVector dataVector, double x1, double x2, double[] basePoints, ref double avg)
        {
            double[] xs;
            double[] ys;
            if (GetRegion(dataVector, x1, x2, basePoints, out xs, out ys))
                avg = (ys.Min() + ys.Max()) / 2;
        }

        private static double Trapezoid(double[] xs, double[] ys)
        {
            double area = 0;
            for (int i = 0; i + 1 < xs.Length; i++)
                area += (xs[i + 1] - xs[i]) * (ys[i] + ys[i + 1]) / 2;
            return area;
        }

        /// <summary>
        /// The least-squares line through the data values at the given baseline points.
        /// </summary>
        private static void GetBaseline(IDataVector dataVector, double[] basePoints, out double slope, out double intercept)
        {
            List<double> xs = new List<double>();
            List<double> ys = new List<double>();
            foreach (double x in basePoints)
            {
                if (x != -1)
                {
                    double y = 0;
                    VectorTools.ExtractElement(dataVector, x, ref y);
                    xs.Add(x);
                    ys.Add(y);
                }
            }
            LinearMath.LeastSquaresLine(xs, ys, out slope, out intercept);
        }

        /// <summary>
        /// The region's points in increasing x, their values less the baseline; false when the
        /// region lies outside the data.
        /// </summary>
        private static bool GetRegion(IDataVector dataVector, double x1, double x2, double[] basePoints, out double[] xs, out double[] ys)
        {
            xs = null;
            ys = null;
            double[] xData;
            double[] yData;
            if (!VectorTools.GetPoints(dataVector, out xData, out yData))
                return false;

            double lo = Math.Min(x1, x2);
            double hi = Math.Max(x1, x2);
            if (hi < Math.Min(xData[0], xData[xData.Length - 1]) || lo > Math.Max(xData[0], xData[xData.Length - 1]))
                return false;

            List<double> regionX = new List<double>();
            List<double> regionY = new List<double>();
            for (int i = 0; i < xData.Length; i++)
            {
                if (xData[i] > lo && xData[i] < hi)
                {
                    regionX.Add(xData[i]);
                    regionY.Add(yData[i]);
                }
            }
            double y = 0;
            VectorTools.ExtractElement(dataVector, lo, ref y);
            regionX.Add(lo);
            regionY.Add(y);
            if (hi > lo)
            {
                VectorTools.ExtractElement(dataVector, hi, ref y);
                regionX.Add(hi);
                regionY.Add(y);
            }
            xs = regionX.ToArray();
            ys = regionY.ToArray();
            Array.Sort(xs, ys);

            double slope;
            double intercept;
            GetBaseline(dataVector, basePoints, out slope, out intercept);
            for (int i = 0; i < xs.Length; i++)
                ys[i] -= slope * xs[i] + intercept;
            return true;
        }
    }
}
