/*
 * Builds the ordered list of equation functions that a parser searches by name. The constructor
 * adds the built-in functions in a fixed order. It then appends plugin objects that implement
 * IEquationFunction, double-returning ones before the rest. GetMatchingFunction walks that order
 * and returns the first function whose IsFunctionName accepts the text, together with the name
 * length to skip. The IList members expose the list for reading; the mutating ones change nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using NorleriaUtilities;

namespace EquationParser
{
    /// <summary>
    /// The list is filled once in the constructor and the IList mutators are empty, so its contents
    /// stay fixed after construction. GetMatchingFunction returns the same instance on every match,
    /// so any state set on a function, such as NumberOfParameters, carries over to its next use.
    /// </summary>
    public class FunctionFactory : IList 
    {
        /// <summary>
        /// Walks the factory's list in place rather than a copy; this works because that list does
        /// not change after construction.
        /// </summary>
        private class FunctionEnumerator : IEnumerator
        {
            private FunctionFactory m_FunctionFactory;
            private int  m_Location;

            public FunctionEnumerator(FunctionFactory TheFunctionFactory)
            {
                m_FunctionFactory = TheFunctionFactory;
                // Starting before the first item means the first MoveNext lands on index 0, and
                // Current throws until then.
                m_Location = -1;
            }

            public void Reset() { m_Location = -1; }

            public object Current 
            { 
                get 
                {
                    // Reading Current before the first MoveNext, or after MoveNext has returned
                    // false, throws instead of returning a stale item.
                    if (m_Location < 0 || m_Location >= m_FunctionFactory.m_FunctionList.Count )
                    {
                        throw new System.InvalidOperationException("Illegal enumerator");
                    }
                    return m_FunctionFactory.m_FunctionList[m_Location]; 
                } 
            }
            
            public bool MoveNext() 
            {
                bool value = false;
                // The position keeps climbing on repeated calls past the end, so MoveNext keeps
                // returning false until Reset is called.
                m_Location++;
                if (m_Location < m_FunctionFactory.m_FunctionList.Count)
                    value = true;

                return value;
            }

        }


        /// <summary>
        /// Insertion order is lookup priority: GetMatchingFunction stops at the first name that
        /// matches.
        /// </summary>
        private List<IEquationFunction> m_FunctionList = new List<IEquationFunction>();        

        /// <summary>
        /// Built-in functions go in first, so a plugin whose base name equals a built-in one
        /// (compared case-insensitively) is never returned by GetMatchingFunction.
        /// </summary>
        public FunctionFactory() 
        {
            /* add all of the functions to our list */
            m_FunctionList.Add(new Function_average());
            m_FunctionList.Add(new Function_avg());

            m_FunctionList.Add(new Function_max());
            m_FunctionList.Add(new Function_min());

            m_FunctionList.Add(new Function_sum());
            m_FunctionList.Add(new Function_stddeviation());
            m_FunctionList.Add(new Function_std());

            /* Trig functions */
            m_FunctionList.Add(new Function_acos());
            m_FunctionList.Add(new Function_asin());
            m_FunctionList.Add(new Function_atan());
            m_FunctionList.Add(new Function_atan2());
            m_FunctionList.Add(new Function_cos());
            m_FunctionList.Add(new Function_cosh());
            m_FunctionList.Add(new Function_sin());
            m_FunctionList.Add(new Function_sinh());
            m_FunctionList.Add(new Function_tan());
            m_FunctionList.Add(new Function_tanh());

            m_FunctionList.Add(new Function_abs());
            m_FunctionList.Add(new Function_exp());
            m_FunctionList.Add(new Function_expneg());
            m_FunctionList.Add(new Function_ten());
            m_FunctionList.Add(new Function_tenneg());
            m_FunctionList.Add(new Function_ln());
            m_FunctionList.Add(new Function_negln());
            m_FunctionList.Add(new Function_log10());
            m_FunctionList.Add(new Function_log());
            m_FunctionList.Add(new Function_neglog());
            m_FunctionList.Add(new Function_pi());
            m_FunctionList.Add(new Function_pow());
            m_FunctionList.Add(new Function_random());
            m_FunctionList.Add(new Function_sqrt());
            m_FunctionList.Add(new Function_invsqrt());

            /* Range changing functions */
            m_FunctionList.Add(new Function_ceiling());
            m_FunctionList.Add(new Function_floor());
            m_FunctionList.Add(new Function_round());
            m_FunctionList.Add(new Function_truncate());
            
            /* Special functions */
            m_FunctionList.Add(new Function_iftri());
            m_FunctionList.Add(new Function_if2rng());
            m_FunctionList.Add(new Function_spcl_napro());
            m_FunctionList.Add(new Function_spcl_guan());

            /* Dealing with strings */
            m_FunctionList.Add(new Function_tonumber());
            m_FunctionList.Add(new Function_textlength());
            m_FunctionList.Add(new Function_totext());
            m_FunctionList.Add(new Function_tostring());
            m_FunctionList.Add(new Function_passfail());

            m_FunctionList.Add(new Function_lowercase());
            m_FunctionList.Add(new Function_uppercase());
            m_FunctionList.Add(new Function_findtextindex());
            m_FunctionList.Add(new Function_substring());

            m_FunctionList.Add(new Function_GetLine());
            m_FunctionList.Add(new Function_GetItem());
            m_FunctionList.Add(new Function_Quote());
            m_FunctionList.Add(new Function_Tab());
            m_FunctionList.Add(new Function_Return());

            m_FunctionList.Add(new Function_DirAndFile());

            /* Peak Evaluation Functions */
            m_FunctionList.Add(new Function_Intensity());
            m_FunctionList.Add(new Function_Area());
            m_FunctionList.Add(new Function_PMin());
            m_FunctionList.Add(new Function_PMax());
            m_FunctionList.Add(new Function_PLoc());
            m_FunctionList.Add(new Function_PAvg());
            m_FunctionList.Add(new Function_PkHgt());
            m_FunctionList.Add(new Function_PkArea());
            m_FunctionList.Add(new Function_PkLoc());
            m_FunctionList.Add(new Function_PkMin());
            m_FunctionList.Add(new Function_PkMax());
            m_FunctionList.Add(new Function_Absorbance());
            m_FunctionList.Add(new Function_AbsorbanceRatio());
            m_FunctionList.Add(new Function_Reflectance());
            m_FunctionList.Add(new Function_Transmittance());
            m_FunctionList.Add(new Function_IntensityRatio());
            m_FunctionList.Add(new Function_PWidth());
            m_FunctionList.Add(new Function_PCut());

            /* Additional */
            m_FunctionList.Add(new Function_Component());
            m_FunctionList.Add(new Function_Measurement());
            m_FunctionList.Add(new Function_GHalfWidth());
            m_FunctionList.Add(new Function_Composite());
            m_FunctionList.Add(new Function_Path());
            m_FunctionList.Add(new Function_Path1());
            m_FunctionList.Add(new Function_Slope());
            m_FunctionList.Add(new Function_Intercept());
            
            /* Statistical calculations */
            m_FunctionList.Add(new Function_ZSlope());
            m_FunctionList.Add(new Function_Uncertainty());

// PASS 1
// Add the retun double Functions first

            ReadOnlyCollection<object> PluginFunctions = new PluginManager().InterfaceList("IEquationFunction");
            foreach (object ObjectItem in PluginFunctions)
            {
                // Items that do not implement IEquationFunction are skipped in both passes.
                if (ObjectItem is IEquationFunction)
                { 
                    IEquationFunction EquationObject = ObjectItem as IEquationFunction;
                    // Pass one takes plugins returning double. If two plugins share a name, the
                    // double-returning one is found first.
                    if (EquationObject.ReturnType == typeof(double))
                    {
                        m_FunctionList.Add(EquationObject);
                    }
                }

            }

// PASS 2
// Add the other Functions last
            foreach (object ObjectItem in PluginFunctions)
            {
                if (ObjectItem is IEquationFunction)
                {
                    IEquationFunction EquationObject = ObjectItem as IEquationFunction;
                    // Pass two takes every other return type, so together the two passes add each
                    // qualifying plugin exactly once.
                    if (EquationObject.ReturnType != typeof(double))
                    {
                        m_FunctionList.Add(EquationObject);
                    }

                }

            }

        }

        /// <summary>
        /// Returns false with MatchFunction null and StringSize 0 when nothing matches. For text
        /// "sqrt(x)+1", Function_sqrt matches and StringSize is 4, the length of "sqrt".
        /// </summary>
        public bool GetMatchingFunction(string FunctionText, out IEquationFunction MatchFunction, out int StringSize)
        {
            bool value = false;
            MatchFunction = null;
            StringSize = 0;
            foreach (IEquationFunction ThisFunction in m_FunctionList)
            {
                if (ThisFunction.IsFunctionName(FunctionText))
                {
                    MatchFunction = ThisFunction;
                    // The base name length, not the matched text length, tells the caller how many
                    // characters the name takes in the expression.
                    StringSize = ThisFunction.BaseFunctionNameLength;
                    value = true;
                    break;
                }
            }

            return value;
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// An index outside 0..Count-1 gives null instead of throwing. The setter ignores
        /// assignments.
        /// </summary>
        public object this[int index]
        {
            get
            {
                if (index >= 0 && index < m_FunctionList.Count)
                {
                    return m_FunctionList[index];
                }
                else return null;
            }
            set { }
        }

        /// <summary>
        /// These members leave the list unchanged, matching IsReadOnly.
        /// </summary>
        public void RemoveAt(int index) { }
        public void Insert(int index, object value) { }
        public void Remove(object value) { }
        public bool Contains(object value) { return false; }
        public void Clear() { }
        public int IndexOf(object value) { return 0; }
        public int Add(object value) { return 0; }
        public bool IsFixedSize { get { return false; } }
        public bool IsSynchronized { get { return false; } }
        /// <summary>
        /// Counts built-in and plugin functions together.
        /// </summary>
        public int Count { get { return m_FunctionList.Count; } }
        public void CopyTo(Array array, int index) { }
        public object SyncRoot { get { return null; } }
        public IEnumerator GetEnumerator() {  return new FunctionEnumerator(this); }
    }
}
