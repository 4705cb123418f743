// Shared definitions: the plug-in marker and the axis units.
using System;

namespace NorleriaDefines
{
    /// <summary>
    /// Marks a class that PluginManager creates as a plug-in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class NorleriaPluginAttribute : Attribute
    {
    }

    /// <summary>
    /// The unit of an axis's values.
    /// </summary>
    public enum AxisTypes
    {
        /// <summary>Values used as read.</summary>
        Intensity,
        Absorbance,
        Percent,
        ThousandsPerCm,
        TwentyLog10Left,
        TwentyLog10Right
    }
}
