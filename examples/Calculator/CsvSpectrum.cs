// The calling program's spectrum: x,y rows read from a CSV file, handed to the evaluator as its IDataVector.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using DataVectorInterfaces;
using NorleriaDefines;

namespace Calculator
{
    /// <summary>
    /// A spectrum of two axes.
    /// </summary>
    public class CsvSpectrum : IDataVector
    {
        /// <summary>
        /// One axis: its stored values, or none with only its First and Last.
        /// </summary>
        public class Axis : IVectorAxis
        {
            private double[] m_Data;

            /// <summary>
            /// An axis that stores its values.
            /// </summary>
            public Axis(double[] data, AxisTypes axisType)
            {
                m_Data = data;
                First = data[0];
                Last = data[data.Length - 1];
                AxisType = axisType;
            }

            /// <summary>
            /// An axis that stores no values, evenly spaced from first to last.
            /// </summary>
            public Axis(double first, double last, AxisTypes axisType)
            {
                First = first;
                Last = last;
                AxisType = axisType;
            }

            public double First { get; }
            public double Last { get; }
            public AxisTypes AxisType { get; }

            public void GetData(ref double[] data)
            {
                data = m_Data;
            }
        }

        private IVectorAxis m_XAxis;
        private IVectorAxis m_YAxis;

        /// <summary>
        /// A spectrum of the given axes.
        /// </summary>
        public CsvSpectrum(IVectorAxis xAxis, IVectorAxis yAxis)
        {
            m_XAxis = xAxis;
            m_YAxis = yAxis;
        }

        /// <summary>
        /// Reads x,y rows (invariant culture); rows that are not two numbers are skipped. The y
        /// values are used as read.
        /// </summary>
        public static CsvSpectrum Load(string path)
        {
            List<double> xs = new List<double>();
            List<double> ys = new List<double>();
            foreach (string line in File.ReadAllLines(path))
            {
                string[] fields = line.Split(',');
                double x;
                double y;
                if (fields.Length == 2 &&
                    double.TryParse(fields[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) &&
                    double.TryParse(fields[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                {
                    xs.Add(x);
                    ys.Add(y);
                }
            }
            return new CsvSpectrum(new Axis(xs.ToArray(), AxisTypes.Intensity), new Axis(ys.ToArray(), AxisTypes.Intensity));
        }

        public void GetAxisByType(DimensionTypes type, ref IVectorAxis axis)
        {
            axis = (type == DimensionTypes.DimensionTypeX) ? m_XAxis : m_YAxis;
        }
    }
}
