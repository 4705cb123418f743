// The data vector (spectrum) that the calling program hands to the evaluator; the library declares it and the caller implements it.
using NorleriaDefines;

namespace DataVectorInterfaces
{
    /// <summary>
    /// The axes of a data vector.
    /// </summary>
    public enum DimensionTypes
    {
        DimensionTypeX,
        DimensionTypeY
    }

    /// <summary>
    /// One axis of a data vector.
    /// </summary>
    public interface IVectorAxis
    {
        /// <summary>
        /// The axis's stored values; null or empty when the axis stores none.
        /// </summary>
        void GetData(ref double[] data);

        /// <summary>
        /// The axis's first value.
        /// </summary>
        double First { get; }

        /// <summary>
        /// The axis's last value.
        /// </summary>
        double Last { get; }

        /// <summary>
        /// The unit of the axis's values.
        /// </summary>
        AxisTypes AxisType { get; }
    }

    /// <summary>
    /// A data vector: y values over an x axis.
    /// </summary>
    public interface IDataVector
    {
        /// <summary>
        /// Puts the axis of the given type in axis.
        /// </summary>
        void GetAxisByType(DimensionTypes type, ref IVectorAxis axis);
    }
}
