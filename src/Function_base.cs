/*
 * Gives the shared state and name matching for every equation function. Subclasses fill the
 * protected fields in their constructors and supply ExecuteFunction. IsFunctionName decides,
 * case-insensitively, whether an expression text starts with this function's name. It treats
 * functions that take arguments differently from those that take none.
 */
using System;

namespace EquationParser
{
    public abstract class Function_base : IEquationFunction
    {
        /// <summary>
        /// Only the base name is matched against expression text; m_FunctionName is the longer
        /// display form.
        /// </summary>
        protected string        m_BaseFunctionName = "";
        protected string        m_FunctionName = "";
        /// <summary>
        /// A positive value is a fixed argument count, -1 means a variable count, and 0 means no
        /// arguments. The last case changes how IsFunctionName matches.
        /// </summary>
        protected int           m_NumParameters = 1;
        protected int           m_MinParameters = -1;
        /// <summary>
        /// FunctionFactory uses this type to order plugins, putting double-returning ones ahead of
        /// the rest.
        /// </summary>
        protected Type          m_ReturnType = typeof(double);
        protected bool          m_DisplayInEditor = true;

        protected bool          m_ArgumentsAreXAxisUnits;
        protected int           m_NumRegionArgs;


        public Function_base() {
        }




        public string FunctionName { get { return m_FunctionName; } }
        public string BaseFunctionName { get { return m_BaseFunctionName; } }
        public int BaseFunctionNameLength { get { return m_BaseFunctionName.Length; } }
        /// <summary>
        /// Settable from outside, so code holding a shared instance can change the count that
        /// variable-argument functions loop over.
        /// </summary>
        public int NumberOfParameters { get { return m_NumParameters; } set { m_NumParameters = value; } }
        public int MinParameters { get { return m_MinParameters; } }
        public int ArgumentsForRegions { get { return m_NumRegionArgs; } }
        public Type ReturnType { get { return m_ReturnType; } }
        public bool ArgumentsAreXAxisUnits { get { return m_ArgumentsAreXAxisUnits; } }
        public bool DisplayInEditor { get { return m_DisplayInEditor; } }

        /// <summary>
        /// Compares the text's prefix with the base name in lower case, so "SIN(x)" matches "sin".
        /// Text shorter than the name is rejected.
        /// </summary>
        public bool IsFunctionName(string FunctionName)
        {
            bool value = false;

            if (FunctionName.Length >= this.BaseFunctionNameLength)
            {
                string tempFunctionName = FunctionName.Substring(0, this.BaseFunctionNameLength);
                tempFunctionName = tempFunctionName.ToLowerInvariant();
                string lowerBaseFunctionName = m_BaseFunctionName.ToLowerInvariant();
                if (tempFunctionName.CompareTo(lowerBaseFunctionName) == 0)
                {
                    // For functions taking arguments (count above 0, or -1), the character right
                    // after the name must be '('. So "sinh(x)" does not match "sin", and "sin (x)"
                    // with a space does not match either.
                    if (this.NumberOfParameters > 0 || this.NumberOfParameters == -1)
                    {
                        if (FunctionName.Length > this.BaseFunctionNameLength)
                        {
                            tempFunctionName = FunctionName.Substring(0, this.BaseFunctionNameLength + 1);
                            if (tempFunctionName.Contains("("))
                            {
                                value = true;
                            }
                        }
                    }
                    else 
                    {
                        // A function with no arguments matches when the text is exactly its name,
                        // for example "pi".
                        if (FunctionName.Length == this.BaseFunctionNameLength)
                        {
                            value = true;
                        }
                        else if (FunctionName.Length > this.BaseFunctionNameLength)
                        {
                            tempFunctionName = FunctionName.Substring(this.BaseFunctionNameLength);
                            // Otherwise the next character must be an operator, space, comma,
                            // parenthesis or comparison sign: "pi*2" and "Pi()" match, while "pix"
                            // does not.
                            char[] Delimiters = { ' ', ',', '+', '-', '*', '/', '&', '%', '(', ')', '>', '<', '=', '!' };
                            if (tempFunctionName.IndexOfAny(Delimiters) == 0)
                            {
                                value = true;
                            }
                        }
                    }
                }
            }
            return value;
        }

        public abstract bool ExecuteFunction(object [] Value , out object Result); 
    }
}
