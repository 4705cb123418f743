// Reads the points of a data vector: its Y unit and y at any x.
using DataVectorInterfaces;
using MathematicalOperators;
using NorleriaDefines;

namespace DataVectorOperations
{
    /// <summary>
    /// Point access on a data vector.
    /// </summary>
    public static class VectorTools
    {
        /// <summary>
        /// The unit of the Y axis.
        /// </summary>
        public static AxisTypes YAxisType(IDataVector dataVector)
        {
            IVectorAxis yAxis = null;
            dataVector.GetAxisByType(DimensionTypes.DimensionTypeY, ref yAxis);
            return yAxis.AxisType;
        }

        /// <summary>
        /// y at x, interpolated linearly between the two data points around x. An x beyond either
        /// end takes that end's y. y is left as it was when the vector holds no data.
        /// </summary>
        public static void ExtractElement(IDataVector dataVector, double x, ref double y)
        {
            double[] xData;
            double[] yData;
            if (!GetPoints(dataVector, out xData, out yData))
                return;

            int last = yData.Length - 1;
            for (int i = 0; i < last; i++)
            {
                if ((x >= xData[i] && x <= xData[i + 1]) || (x <= xData[i] && x >= xData[i + 1]))
                {
                    y = LinearMath.Interpolate(xData[i], yData[i], xData[i + 1], yData[i + 1], x);
                    return;
                }
            }
            // Outside the data: the nearer end.
            y = System.Math.Abs(x - xData[0]) <= System.Math.Abs(x - xData[last]) ? yData[0] : yData[last];
        }

        /// <summary>
        /// The data's x positions and y values; false when the Y axis holds no values. The x
        /// positions are the X axis's data, or, when it stores none, evenly spaced from its First
        /// to its Last over the y count.
        /// </summary>
        internal static bool GetPoints(IDataVector dataVector, out double[] xData, out double[] yData)
        {
            IVectorAxis xAxis = null;
            IVectorAxis yAxis = null;
            dataVector.GetAxisByType(DimensionTypes.DimensionTypeX, ref xAxis);
            dataVector.GetAxisByType(DimensionTypes.DimensionTypeY, ref yAxis);
            xData = null;
            yData = null;
            yAxis.GetData(ref yData);
            if (yData == null || yData.Length == 0)
                return false;

            xAxis.GetData(ref xData);
            if (xData == null || xData.Length == 0)
            {
                xData = new double[yData.Length];
                double step = yData.Length > 1 ? (xAxis.Last - xAxis.First) / (yData.Length - 1) : 0;
                for (int i = 0; i < xData.Length; i++)
                    xData[i] = xAxis.First + i * step;
            }
            return true;
        }
    }
}
