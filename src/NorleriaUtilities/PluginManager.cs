// Finds the plug-in classes in the assemblies loaded in the current AppDomain.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using NorleriaDefines;

namespace NorleriaUtilities
{
    /// <summary>
    /// Creates the classes marked [NorleriaPlugin].
    /// </summary>
    public class PluginManager
    {
        /// <summary>
        /// One new instance of every non-abstract class marked [NorleriaPlugin], in the assemblies
        /// loaded in the current AppDomain, that implements the interface of that name.
        /// </summary>
        public ReadOnlyCollection<object> InterfaceList(string interfaceName)
        {
            List<object> plugins = new List<object>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    // The types that could be loaded are still read.
                    types = e.Types;
                }
                foreach (Type type in types)
                {
                    if (type != null && type.IsClass && !type.IsAbstract &&
                        type.IsDefined(typeof(NorleriaPluginAttribute), false) &&
                        type.GetInterface(interfaceName) != null)
                    {
                        plugins.Add(Activator.CreateInstance(type));
                    }
                }
            }
            return plugins.AsReadOnly();
        }
    }
}
