using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace EquationParser
{
    using NorleriaUtilities;

    /// <summary>
    /// EvaluateEquation reads an equation like "2.5+3.7*4" and calculates
    /// a result.  In this example, the answer would be 17.3.
    /// For the purpose of this discussion, Operator will refer to things
    /// like addition and subtraction, Operand will refer to items that
    /// have values and Equation will refer to an expression that
    /// contains Operators and Operands like "1+2+3-4*5*6".
    /// The main algorithm is as follows:
    /// Find all occurrences of operators and operands and call them elements.
    /// Assign element types to each element like
    /// EquationTypes.Equation_Add or EquationTypes.Equation_ResultTag
    /// Find all of the parenthesis and call these sub-equations.  Execute
    /// highest level sub-equation (which has no sub-equation of its own).
    /// This sub-equation returns a result so that a sub-equation becomes
    /// a single operand with a value.  Repeat until there are
    /// no more parenthesis and execute the highest level equation.
    /// A sub-equation or equation will go recursively like the following.
    /// Find order of operands by executing all of the Multiply and Divide
    /// operations first (leaving Add and Subtract operations).  After
    /// multiplies and divides, look for all of the adds and subtracts.
    /// This would result in multiply and divide operations going first
    /// and add and subtract occurring last.
    /// </summary>
    public class EvaluateEquation
    {
        /// <summary>An object that holds the results that have been calculated</summary>
        private CommandInterfaces.IResultContext m_ResultStore = null;

        /// <summary>default data vector, optional in some functions</summary>
        private DataVectorInterfaces.IDataVector m_SpectrumDataVector = null;

        /// <summary>last quant execution results - optional in some functions</summary>
        private object m_QuantComponentResult = null;

        /// <summary>last quant execution results - optional in some functions</summary>
        private object m_QuantUncertaintyResult = null;

        /// <summary>last quant execution results - optional in some functions</summary>
        private object m_QuantMeasurementResult = null;

        /// <summary>last quant execution results - optional in some functions</summary>
        private object m_QuantCompositeResult = null;

        /// <summary>A generic list of operations that are in the equation element list</summary>
        private List<EquationTypes> m_OperationList = new List<EquationTypes>();

        /// <summary>An array of values that operate on the operations in the element list</summary>
        private ArrayList m_ValueList = new ArrayList();

        /// <summary>A generic list of operations that have functions associated with them</summary>
        private List<IEquationFunction> m_FunctionList = new List<IEquationFunction>();

        /// <summary>An arraylist of operations used for the equation sub-element during analysis</summary>
        private ArrayList m_EquationList = new ArrayList();

        /// <summary>An arraylist of operations used for the equation sub-element tags during analysis</summary>
        private ArrayList m_EquationTagList = new ArrayList();

        /// <summary>A generic list of operation elements used for the equation sub-element during analysis
        /// </summary>
        private List<EquationTypes> m_SubOperationList = new List<EquationTypes>();

        /// <summary>An arraylist of operation values used for the equation sub-element during analysis</summary>
        private ArrayList m_SubValueList = new ArrayList();

        /// <summary>A generic list of operations that have functions associated with them that are
        /// used for the equation sub-element during analysis</summary>
        private List<IEquationFunction> m_SubFunctionList = new List<IEquationFunction>();

        /// <summary>A FunctionFactory object</summary>
        private FunctionFactory m_FunctionFactory = new FunctionFactory();

        /// <summary>A generic list of strings that are found in valid equations like
        /// operators</summary>
        private List<string> m_Elements = new List<string>();

        /// <summary>A generic list of element types that correspond directly to the strings
        /// in m_Elements</summary>
        private List<EquationTypes> m_ElementTypes = new List<EquationTypes>();

        /// <summary>A generic list of element types that refer to math operations</summary>
        private List<EquationTypes> m_MathTypes = new List<EquationTypes>();

        /// <summary>A generic list of element types that refer to compare operations</summary>
        private List<EquationTypes> m_CompareTypes = new List<EquationTypes>();

        /// <summary>A generic list that contains and/or element types</summary>
        private List<EquationTypes> m_LogicTypes = new List<EquationTypes>();

        //Valid separators, separate out the element because it is expensive to do field access in low level loops
        private char[] validSeparators = new char[] { ',', ' ', '+', '-', '*', '/', '&', '(', ')', '>', '<', '=', '!' };

        /// <summary>
        /// Constructor initializes element lists
        /// </summary>
        public EvaluateEquation()
        {
            //Make the list of element strings
            m_Elements.Add("MOD");
            // Matching takes the first entry that is a prefix of the remaining text, so longer
            // operators must come before their prefixes: ">=" before ">", "==" before "=", "<>"
            // before "<". AND and OR carry a leading space, so they match only when preceded by a
            // space.
            m_Elements.Add("/");
            m_Elements.Add("*");
            m_Elements.Add("-");
            m_Elements.Add("+");
            m_Elements.Add("&");
            m_Elements.Add(">=");
            m_Elements.Add("<=");
            m_Elements.Add("==");
            m_Elements.Add("="); //=, ==
            m_Elements.Add("!=");
            m_Elements.Add("<>"); //!=, <>
            m_Elements.Add("<");
            m_Elements.Add(">");
            m_Elements.Add(" AND");
            m_Elements.Add(" OR");
            m_Elements.Add("(");
            m_Elements.Add(")");
            m_Elements.Add("TRUE");
            m_Elements.Add("FALSE");

            //Make a list for types
            m_ElementTypes.Add(EquationTypes.Equation_Modulo);
            // This list is indexed in parallel with m_Elements. An entry added to one list must be
            // added at the same position in the other.
            m_ElementTypes.Add(EquationTypes.Equation_Divide);
            m_ElementTypes.Add(EquationTypes.Equation_Multiply);
            m_ElementTypes.Add(EquationTypes.Equation_Subtract);
            m_ElementTypes.Add(EquationTypes.Equation_Add);
            m_ElementTypes.Add(EquationTypes.Equation_StringAdd);
            m_ElementTypes.Add(EquationTypes.Equation_GreaterThanOrEqualTo);
            m_ElementTypes.Add(EquationTypes.Equation_LessThanOrEqualTo);
            m_ElementTypes.Add(EquationTypes.Equation_EqualTo);
            m_ElementTypes.Add(EquationTypes.Equation_EqualTo); //=, ==
            m_ElementTypes.Add(EquationTypes.Equation_NotEqualTo);
            m_ElementTypes.Add(EquationTypes.Equation_NotEqualTo); //!=, <>
            m_ElementTypes.Add(EquationTypes.Equation_LessThan);
            m_ElementTypes.Add(EquationTypes.Equation_GreaterThan);
            m_ElementTypes.Add(EquationTypes.Equation_And);
            m_ElementTypes.Add(EquationTypes.Equation_Or);
            m_ElementTypes.Add(EquationTypes.Equation_LeftParen);
            m_ElementTypes.Add(EquationTypes.Equation_RightParen);
            m_ElementTypes.Add(EquationTypes.Equation_TrueLiteral);
            m_ElementTypes.Add(EquationTypes.Equation_FalseLiteral);

            //Make list of math components
            m_MathTypes.Add(EquationTypes.Equation_Negative);
            m_MathTypes.Add(EquationTypes.Equation_Modulo);
            // The order of this list is the precedence order. A unary minus runs first, Modulo
            // before Divide, Divide before Multiply, and Subtract before Add. For example, "8*4/2"
            // runs 4/2 first and then 8*2 = 16.
            m_MathTypes.Add(EquationTypes.Equation_Divide);
            m_MathTypes.Add(EquationTypes.Equation_Multiply);
            m_MathTypes.Add(EquationTypes.Equation_Subtract);
            m_MathTypes.Add(EquationTypes.Equation_Add);
            m_MathTypes.Add(EquationTypes.Equation_StringAdd);

            //Make list of comparisons
            m_CompareTypes.Add(EquationTypes.Equation_GreaterThanOrEqualTo);
            m_CompareTypes.Add(EquationTypes.Equation_LessThanOrEqualTo);
            m_CompareTypes.Add(EquationTypes.Equation_EqualTo);
            m_CompareTypes.Add(EquationTypes.Equation_EqualTo); //=, ==
            m_CompareTypes.Add(EquationTypes.Equation_NotEqualTo);
            m_CompareTypes.Add(EquationTypes.Equation_NotEqualTo); //!=, <>
            m_CompareTypes.Add(EquationTypes.Equation_LessThan);
            m_CompareTypes.Add(EquationTypes.Equation_GreaterThan);

            //Make list of logic comparisons
            m_LogicTypes.Add(EquationTypes.Equation_And);
            m_LogicTypes.Add(EquationTypes.Equation_Or);
        }

        /// <summary>
        /// Replace all ( with the oldName in the equation with the
        ///     newName.  The changed equation is returned in replaced.
        ///     Index should be initialized to -1 on first call and must
        ///     be preserved in between calls.
        ///     Returns false when no more changes are found.
        /// </summary>
        /// <param name="equation"> called equation </param>
        /// <param name="oldName"> name that needs to be changed </param>
        /// <param name="newName"> new name </param>
        /// <param name="replaced"> changed equation </param>
        /// <param name="index"> index where it changed </param>
        /// <returns> returns true if result was found </returns>
        private bool ReplaceOldWithNew(string equation, string oldName, string newName, out string replaced, ref int index)
        {
            //Evaluate the equation and you will be returned the return object
            replaced = equation;

            //Get the list separator
            string lsep = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;
            string dsep = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            //Make sure its a legal list sep (ie not the same as the decimal)
            if (lsep[0] == dsep[0])
                lsep = ";";

            //Modify the valid separators
            validSeparators[0] = lsep[0];

            bool AllGood = true;
            int len = oldName.Length;
            if (index >= 0)
            {
                // The text is replaced only when the characters on both sides of the match are
                // separators or string ends. Renaming "A" therefore leaves "AB" untouched.
                if (index > 0 && equation.IndexOfAny(validSeparators, index - 1, 1) < 0)
                {
                    AllGood = false;
                }
                if ((index + len < equation.Length) && equation.IndexOfAny(validSeparators, index + len, 1) < 0)
                {
                    AllGood = false;
                }
            }

            bool ret = false;
            if (AllGood && index >= 0)
            {
                replaced = equation.Substring(0, index) + newName + equation.Substring(index + len);
                ret = true;
            }

            // The index moves past the match, even when nothing was replaced: past the new name
            // after a replacement, else past the old name.
            index = index + (ret ? newName.Length : len);

            return ret;
        }


        /// <summary>
        /// Replace all occurrences of variable name with the new name
        /// </summary>
        /// <param name="equation"> The equation to test the variable name for</param>
        /// <param name="oldName"> The old name to replace</param>
        /// <param name="newName"> The new name</param>
        /// <param name="Changed"> If any change occurred</param>
        /// <returns> The updated equation</returns>
        public string RenameVariableInEquation(string equation, string oldName, string newName, out bool Changed)
        {
            Changed = false;
            // Each pass finds the next match from index. ReplaceOldWithNew advances index, and the
            // loop ends once no match remains or the index runs past the end.
            int index = 0;
            do
            {
                if ((index >= 0) && (index < equation.Length))
                {
                    index = equation.IndexOf(oldName, index);
                }
                else
                {
                    index = -1;
                }

                if (index >= 0)
                {
                    // The updated equation is written back through the out parameter, so later
                    // searches run on the changed text.
                    if (ReplaceOldWithNew(equation, oldName, newName, out equation, ref index))
                    {
                        Changed = true;
                    }
                }
            }
            while (index >= 0);

            return equation;
        }


        /// <summary>
        /// Determine if the variable is a valid variable name or not.
        /// </summary>
        /// <param name="ResultContext">Results object context.</param>
        /// <param name="Name">The variable name.</param>
        /// <param name="error"> Error message if false</param>
        /// <returns> Variable name valid or not.</returns>
        public bool IsValidVariableName(CommandInterfaces.IResultContext ResultContext, string Name, out string error)
        {
            bool Valid = false;
            error = "";

            //Check for any illegal Name characters
            char[] badChars = { ' ', '[', ']', '\\', '+', '-', '(', ')', '*', '/' };
            // Only the first illegal character found is reported.
            int ind = Name.IndexOfAny(badChars);

            if ((Name.Length == 0) || (ind >= 0))
            {
                if (Name.Length == 0)
                    error = Properties.Resources.IDS_EmptyName;
                else
                {
                    error = string.Format(Properties.Resources.IDS_IllegalChar, Name[ind]);
                }
                return false;
            }

            // ExtractValues resolves names against this store. IsValidUniqueVariableName also
            // relies on it being set here.
            m_ResultStore = ResultContext;

            //Get the values for the equation
            ExtractValues(Name);

            //Make sure its not a special variable
            if ((m_OperationList.Count == 1) &&
                 (m_OperationList[0] == EquationTypes.Equation_ResultTag))
            {
                // When nothing else matches, ExtractValues stores the whole name as one string
                // value. A name equal to that value, ignoring case, is a plain new name. It is
                // then checked against function names and the two reserved words.
                if ((m_ValueList.Count == 1) && (m_ValueList[0] is string))
                {
                    string s = (string)m_ValueList[0];
                    if (s.Equals(Name, StringComparison.OrdinalIgnoreCase))
                    {
                        string test = s.ToLower();
                        bool IsSpecialName = false;

                        //Check each spacial name
                        foreach (IEquationFunction func in m_FunctionFactory)
                        {
                            if (test.Equals(func.BaseFunctionName.ToLower()))
                            {
                                IsSpecialName = true;
                                error = string.Format(Properties.Resources.IDS_ReservedWord, func.BaseFunctionName);
                            }
                        }
                        string[] specials = { "LastTaskSucceeded", "LoopIndex" };
                        foreach (string special in specials)
                        {
                            if (test.Equals(special.ToLower()))
                            {
                                IsSpecialName = true;
                                error = string.Format(Properties.Resources.IDS_ReservedWord, special);
                            }
                        }

                        if (!IsSpecialName)
                        {
                            Valid = true;
                        }
                    }
                }
                else  //Because a missing variable is not defined yet, the value = null, so assume
                    //it is ok
                {
                    // A non-string single value, such as a name that resolves to an existing
                    // numeric result, is accepted here. Uniqueness is checked by
                    // IsValidUniqueVariableName.
                    Valid = true;
                }
            }
            else if ((m_OperationList.Count > 0) &&
                     (m_OperationList[0] == EquationTypes.Equation_FunctionTag))
            {
                // A name that begins with a known function name is parsed as that function and is
                // reserved.
                error = string.Format(Properties.Resources.IDS_ReservedWord, m_FunctionList[0].BaseFunctionName);
            }
            else
            {
                string s;
                EquationTypes first = EquationTypes.Equation_Illegal;
                if (m_OperationList.Count > 0)
                {
                    first = m_OperationList[0]; //Get first element
                }
                // TRUE or FALSE becomes a logic value during parsing, so the message shows the
                // matching literal text.
                if (first == EquationTypes.Equation_LogicTag)
                {
                    bool rb = false;
                    if (m_ValueList.Count > 0)
                    {
                        rb = ((bool)m_ValueList[0]);
                    }
                    if (rb)
                    {
                        s = GetStringElementForEquationType(EquationTypes.Equation_TrueLiteral);
                    }
                    else
                    {
                        s = GetStringElementForEquationType(EquationTypes.Equation_FalseLiteral);
                    }

                    error = string.Format(Properties.Resources.IDS_IllegalChar, s);
                }
                else if ((m_OperationList.Count == 2) &&
                          (first == EquationTypes.Equation_ResultTag) &&
                          (m_OperationList[1] == EquationTypes.Equation_Negative))
                {
                    s = GetStringElementForEquationType(EquationTypes.Equation_Subtract);
                    error = string.Format(Properties.Resources.IDS_IllegalChar, s);
                }
                else if ((first == EquationTypes.Equation_Illegal) ||
                         (first == EquationTypes.Equation_Subtract) ||
                         (first == EquationTypes.Equation_Divide) ||
                         (first == EquationTypes.Equation_Multiply) ||
                         (first == EquationTypes.Equation_Modulo) ||
                         (first == EquationTypes.Equation_LeftParen) ||
                         (first == EquationTypes.Equation_RightParen) ||
                         (first == EquationTypes.Equation_GreaterThan) ||
                         (first == EquationTypes.Equation_LessThan) ||
                         (first == EquationTypes.Equation_GreaterThanOrEqualTo) ||
                         (first == EquationTypes.Equation_LessThanOrEqualTo) ||
                         (first == EquationTypes.Equation_EqualTo) ||
                         (first == EquationTypes.Equation_NotEqualTo) ||
                         (first == EquationTypes.Equation_And) ||
                         (first == EquationTypes.Equation_Or) ||
                         (first == EquationTypes.Equation_StringAdd) ||
                         (first == EquationTypes.Equation_FalseLiteral) ||
                         (first == EquationTypes.Equation_TrueLiteral)
                        )
                {
                    s = GetStringElementForEquationType(first);

                    // A lone '&' in the IDS_IllegalChar message box froze the display
                    // when an equation was pasted, so show it escaped.
                    if (s.Equals("&"))
                    {
                        s = "&&&";
                    }

                    error = string.Format(Properties.Resources.IDS_IllegalChar, s);
                }
                else
                {
                    // Any other shape falls back to the empty-name message.
                    error = Properties.Resources.IDS_EmptyName;
                }
            }

            return Valid;
        }


        /// <summary>
        /// Determine if the variable is a valid variable name or not.
        /// Same as valid variable name but also tests uniqueness
        /// </summary>
        /// <param name="ResultContext">Results object context.</param>
        /// <param name="Name">The variable name.</param>
        /// <param name="error"> Error message if false</param>
        /// <returns> Variable name valid or not.</returns>
        public bool IsValidUniqueVariableName(CommandInterfaces.IResultContext ResultContext, string Name, out string error)
        {
            return IsValidUniqueVariableName(ResultContext,
                                             CommandInterfaces.ResultIDFactory.ParameterResultID,
                                             Name,
                                             out error);
        }


        /// <summary>
        /// Determine if the variable is a valid variable name or not.
        /// It takes the Category of results to compare the Name
        /// </summary>
        /// <param name="ResultContext">Results object context.</param>
        /// <param name="Category">The name of the Result category.</param>
        /// <param name="Name">The variable name.</param>
        /// <param name="error"> Error message if false</param>
        /// <returns> Variable name valid or not.</returns>
        public bool IsValidUniqueVariableName(CommandInterfaces.IResultContext ResultContext,
                                              string Category,
                                              string Name,
                                              out string error)
        {
            error = "";

            bool Valid = IsValidVariableName(ResultContext, Name, out error);
            if (Valid)
            {
                //Check for unique name
                List<string> names = m_ResultStore.GetListOfResultNames(Category);

                bool found = false;
                foreach (string s in names)
                {
                    // The comparison ignores case, so "Abc" clashes with a stored "ABC".
                    if (s.Equals(Name, StringComparison.OrdinalIgnoreCase))
                    {
                        found = true;
                        break;
                    }
                }
                if (found)
                {
                    //Not unique, that means invalid
                    Valid = false;
                    // The name is formatted into the resource text's placeholder.
                    error = string.Format(Properties.Resources.IDS_AlreadyInUse, Name);
                }
            }

            return Valid;
        }


        /// <summary>
        /// Given an array of double numbers that represent wavelengths or wavenumber
        /// values and a double value that represents the value of wavelength that you are 
        /// interpolating data for, determine whether the value can be interpolated from
        /// this array of numbers.  Use 10 units as the limit of extrapolation.  This means if
        /// the value is not more than 10 less than the smallest value or more than 10 larger
        /// than the largest value, you are probably OK.
        /// Also if the value falls between two data points that are more than 10 units from
        /// one another, you can't interpolate the data.
        /// </summary>
        /// <param name="specified"> wavelength value being testwd </param>
        /// <param name="dataArray"> array of wavlength/wavenumber values </param>
        /// <param name="error"> error message if false </param>
        /// <returns> true if wavelength is valid </returns>
        private bool TestDataLimits(double specified, double[] dataArray, out string error)
        {
            //Allow 10 units of interpolation
            const double interpolationLimit = 10;
            // diff starts above the limit, so any point within 10 units becomes the nearest. The
            // loop stops early on an exact match. Ties keep the earlier point.
            double diff = interpolationLimit + 1;
            int neighbors = 0;
            error = "";

            bool bad = false;
            int ind = 0;
            // The return value is true when the value cannot be used, which is the opposite of
            // what the name suggests.
            for (int i = 0; (i < dataArray.Length) && (diff > 0); i++)
            {
                double newDiff = Math.Abs(specified - dataArray[i]);
                if (newDiff < diff)
                {
                    diff = newDiff;
                    ind = i;
                }
            }

            // An exact match on a data point always passes. Otherwise the nearest point and its
            // neighbours must each lie within 10 units. For example, with data 100, 110, 120: 105
            // passes (100 and 110 are both 5 away), but 125 fails because 110 is 15 away. An empty
            // array fails.
            if (diff != 0)
            {
                if (diff > interpolationLimit)
                {
                    bad = true;
                }
                else
                {
                    neighbors++;
                }

                //Now see how big the closest interval
                if (ind - 1 >= 0)
                {
                    if (Math.Abs(specified - dataArray[ind - 1]) > interpolationLimit)
                    {
                        bad = true;
                    }
                    else
                    {
                        neighbors++;
                    }
                }

                //Now see how big the closest interval
                if (ind + 1 < dataArray.Length)
                {
                    if (Math.Abs(specified - dataArray[ind + 1]) > interpolationLimit)
                    {
                        bad = true;
                    }
                    else
                    {
                        neighbors++;
                    }
                }

                //If at beginning or end, there's only one more neighbor to scan, else two.
                if ((ind == 0) || (ind == (dataArray.Length - 1)))
                {
                    if (neighbors < 2)
                    {
                        bad = true;
                    }
                }
                else
                {
                    if (neighbors < 3)
                    {
                        bad = true;
                    }
                }


                if (bad)
                {
                    error = string.Format(Properties.Resources.IDS_CantInterpWL, interpolationLimit, specified);
                }
            }
            return bad;
        }


        /// <summary>
        /// Since many functions expect a wavelength or wavenumber for an
        /// argument, this verifies whether the argument is a numeric
        /// entry.  If so, see if it is within wavelength range or not.
        /// If ResultContext exists see whether it is in the data vector
        /// range.
        /// </summary>
        /// <param name="arg"> the argument to test </param>
        /// <param name="func"> the function being executed </param>
        /// <param name="loWL"> Low wavelength limit </param>
        /// <param name="hiWL"> High wavelength limit </param>
        /// <param name="error"> Error string </param>
        /// <param name="idv"> item containing data vector </param>
        /// <returns> true if error occurrred </returns>
        private bool TestArgumentLimits(string arg, IEquationFunction func, double loWL, double hiWL, out string error, DataVectorInterfaces.IDataVector idv)
        {
            bool Result = false;
            error = "";

            double argVal;
            //Try to extract a number
            if (double.TryParse(arg, out argVal))
            {

                //Try to test a valid wavenumber
                if ((loWL == 0) && (hiWL == 0))
                {
                    if (idv != null)
                    {
                        DataVectorInterfaces.IVectorAxis ax = null;
                        idv.GetAxisByType(DataVectorInterfaces.DimensionTypes.DimensionTypeX, ref ax);
                        double[] data = null;

                        if (ax != null)
                            ax.GetData(ref data);

                        if ((data != null) && (data.Length > 0))
                        {
                            Result = TestDataLimits(argVal, data, out error);
                        }
                        else if (ax != null)
                        {
                            // The axis may run in either direction, so the range is ordered with
                            // Min and Max.
                            loWL = Math.Min(ax.First, ax.Last);
                            hiWL = Math.Max(ax.First, ax.Last);
                        }
                    }
                }
                // When either limit is still zero, the range test is skipped. Arguments that are
                // not numbers are never range-tested.
                if ((loWL != 0) && (hiWL != 0))
                {
                    if ((argVal < loWL) || (argVal > hiWL))
                    {
                        error = string.Format(Properties.Resources.IDS_WLOutsideLimits, func.BaseFunctionName, loWL, hiWL);
                        Result = true;
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Given an Equation and a Function, this will find all the occurrences in the Equation of
        /// the Function and do preliminary testing to make sure the equation looks valid according to
        /// the specifications of the Function and the specifications of the equation.
        /// </summary>
        /// <param name="Equation"> equation to test </param>
        /// <param name="func"> function details </param>
        /// <param name="loWL"> low wavelength value </param>
        /// <param name="hiWL"> high wavelength value </param>
        /// <param name="error"> error message if false </param>
        /// <param name="stringLength"> remaining string length </param>
        /// <param name="idv"> data vector object </param>
        /// <param name="GetXLimits">true if xlimits need to be fetched</param>
        /// <param name="xList">Reference to a list that will contain xaxis values</param>
        /// <returns> true if error occurred</returns>
        private bool TestEquationForFunctionErrors(string Equation, IEquationFunction func, double loWL,
                    double hiWL, out string error, out int stringLength, DataVectorInterfaces.IDataVector idv,
                    bool GetXLimits, List<double> xList)
        {
            bool ErrorFound = false;
            error = "";

            string fs = Equation.ToLower();

            //Get the list separator
            string lsep = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;
            string dsep = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            //Make sure its a legal list sep (ie not the same as the decimal)
            if (lsep[0] == dsep[0])
                lsep = ";";

            // stringLength starts as the position of the first '(' or -1. When a matching ')' is
            // found it becomes that position.
            int ind = fs.IndexOf("(");
            stringLength = ind;

            //See if function with variable parameters
            if ((func.NumberOfParameters > 0) ||
                (func.NumberOfParameters == -1))
            {
                //Check that there are at least two
                int start = -1;
                int LeftParenCount = 0;
                int parameterCount = 0;
                int previousParamEnd = func.BaseFunctionNameLength;

                // The scan starts at the end of the function name and tracks parenthesis depth.
                // List separators at depth 1 split the arguments, and the scan ends at the ')'
                // that brings the depth back to zero.
                for (int i = func.BaseFunctionNameLength; (i < fs.Length) && (start == -1); i++)
                {
                    if (fs[i] == '(')
                    {
                        LeftParenCount++;
                    }
                    else if (fs[i] == ')')
                    {
                        LeftParenCount--;
                        if (LeftParenCount == 0)
                        {
                            //Extract a parameter
                            if (func.ArgumentsAreXAxisUnits)
                            {
                                // The argument text starts one character after the previous
                                // boundary. The first argument therefore assumes '(' directly
                                // follows the function name.
                                string testval = fs.Substring(previousParamEnd + 1, i - previousParamEnd - 1);
                                previousParamEnd = i;

                                double val;
                                if (double.TryParse(testval, out val))
                                {
                                    // When x-axis positions are collected, numeric arguments are
                                    // recorded instead of being range-tested.
                                    if (GetXLimits && (xList != null))
                                    {
                                        xList.Add(val);
                                    }
                                    else
                                    {
                                        ErrorFound = TestArgumentLimits(testval, func, loWL, hiWL, out error, idv);
                                        // A true result here means an error. The scan stops at the
                                        // first out-of-range argument.
                                        if (ErrorFound)
                                            break;
                                    }
                                }
                            }
                            start = i;
                        }
                    }
                    else if ((fs[i] == '"') && (fs.IndexOf('"', i + 1) > 0))
                    {
                        // Quoted text is one value, as the parser reads it, so the scan passes to its closing quote.
                        i = fs.IndexOf('"', i + 1);
                    }
                    else if ((fs[i] == lsep[0]) && (LeftParenCount == 1))
                    {
                        //Extract a parameter
                        if (func.ArgumentsAreXAxisUnits)
                        {
                            string testval = fs.Substring(previousParamEnd + 1, i - previousParamEnd - 1);
                            previousParamEnd = i;

                            double val;
                            if (double.TryParse(testval, out val))
                            {
                                if (GetXLimits && (xList != null))
                                {
                                    xList.Add(val);
                                }
                                else
                                {
                                    ErrorFound = TestArgumentLimits(testval, func, loWL, hiWL, out error, idv);
                                    if (ErrorFound)
                                        break;
                                }
                            }

                        }
                        parameterCount++;
                    }
                }

                if (!ErrorFound && (ind > 0) && (start > 0) && (start > ind))
                {
                    //Get count of parameters
                    int MinParms;
                    // A MinParameters of -1 means the fixed NumberOfParameters is also the
                    // minimum. A NumberOfParameters of -1 has no upper bound, so only the minimum
                    // is checked.
                    if (func.MinParameters == -1)
                    {
                        MinParms = func.NumberOfParameters;
                    }
                    else
                    {
                        MinParms = func.MinParameters;
                    }

                    // The argument count is the separator count plus one. For example,
                    // "sum(1;2;3)" counts 3, and "f()" counts 1.
                    int numArgs = parameterCount + 1;

                    //Check arguments against required number
                    string tplt = Properties.Resources.IDS_WrongNumArgs;
                    if (numArgs < MinParms)
                    {
                        ErrorFound = true;
                        error = string.Format(tplt, func.BaseFunctionName, MinParms, numArgs);
                    }
                    else if (func.NumberOfParameters > 0 && numArgs > func.NumberOfParameters)
                    {
                        ErrorFound = true;
                        error = string.Format(tplt, func.BaseFunctionName, func.NumberOfParameters, numArgs);
                    }

                    stringLength = start;

                }
            }
            else
            {
                bool GoodLength = false;
                // A function without arguments must end the text or be followed directly by a
                // separator.
                if (fs.Length == func.BaseFunctionNameLength)
                {
                    GoodLength = true;
                }
                else if (fs.Length > func.BaseFunctionNameLength)
                {
                    string NextChar = fs.Substring(func.BaseFunctionNameLength);
                    validSeparators[0] = lsep[0];
                    if (NextChar.IndexOfAny(validSeparators) == 0)
                    {
                        GoodLength = true;
                    }
                }
                if (!GoodLength)
                {
                    ErrorFound = true;
                    error = string.Format(Properties.Resources.IDS_InvalidFuncUsage, func.BaseFunctionName);
                }
            }

            return ErrorFound;
        }


        /// <summary>
        /// Given an expression, test whether any errors occur in setting up the
        /// equation refering to add MappingResults or parameter result values.
        /// </summary>
        /// <param name="ResultContext"> results repository</param>
        /// <param name="Expression"> the expression being verified </param>
        /// <param name="NumericOnly"> This should resolve in a simple double result</param>
        /// <param name="loWL"> low wavelength value </param>
        /// <param name="hiWL"> high wavelength value </param>
        /// <param name="error"> error message if false </param>
        /// <returns> true if error occurred </returns>
        public bool IsValidExpression(CommandInterfaces.IResultContext ResultContext, string Expression,
                               bool NumericOnly, double loWL, double hiWL, out string error)
        {
            m_ResultStore = ResultContext;

            //Replace any invalid quotes with good quotes
            Expression = Expression.Replace('”', '"');

            if (Expression.Length == 0)
            {
                error = Properties.Resources.IDS_InvalidExpression;
                return false;
            }
            else
            {
                error = "";
            }


            int plus = 0;
            int minus = 0;
            // Quoted text, from a '"' to the next '"', is left out of the count.
            foreach (char c in System.Text.RegularExpressions.Regex.Replace(Expression, "\"[^\"]*\"", ""))
            {
                if (c == '(')
                {
                    plus++;
                }

                if (c == ')')
                {
                    minus++;
                }
            }
            // Only the totals of '(' and ')' are compared, so the order is not checked here.
            if (plus != minus)
            {
                // "error Mismatched Parentheses"
                error = Properties.Resources.IDS_UnmatchedParenthesis;
                return false;
            }

            //Test the expression, this function will set error messages as needed.
            ExtractValues(Expression, NumericOnly, loWL, hiWL, true, out error, false, null);
            // The expression counts as invalid whenever any error text was produced, including
            // errors that did not stop parsing.
            return error.Length == 0;
        }


        /// <summary>
        /// Return a list of x-axis values by looking for function names
        /// in the equation that have x-axis references, then extracting
        /// the values.
        /// </summary>
        /// <param name="ResultContext"> results repository</param>
        /// <param name="Expression"> the expression being verified </param>
        /// <returns>A list of doubles that are the X-axis value references</returns>
        public List<double> GetExpressionXAxisList(CommandInterfaces.IResultContext ResultContext, string Expression)
        {
            m_ResultStore = ResultContext;

            //Replace any invalid quotes with good quotes
            string NewExpression = Expression.Replace('”', '"');

            bool NumericOnly = false;
            double loWL = 0;
            double hiWL = 0;
            string error = "";

            //allocate the new empty list
            List<double> xList = new List<double>();

            //Test the expression, this function will set error messages as needed.
            ExtractValues(NewExpression, NumericOnly, loWL, hiWL, false, out error, true, xList);

            return xList;
        }


        /// <summary>
        /// Takes an equation as input and returns the result of evaluating
        /// the equation.
        /// </summary>
        /// <param name="ResultItems"> Evaluation results container </param>
        /// <param name="Equation"> The equation to evaluate </param>
        /// <param name="ResultValue"> The result value for the equation </param>
        /// <returns> True if Successful</returns>
        public bool Evaluate(CommandInterfaces.IResultContext ResultItems, string Equation, out object ResultValue)
        {
            bool equationValid = true;
            ResultValue = 0;

            m_ResultStore = ResultItems;

            //If no text do not ask
            if (Equation.Length == 0)
            {
                return false;
            }

            //Get the values from the string strEquation
            equationValid = ExtractValues(Equation);

            //If we don't understand the equation, set the value to zero
            if (equationValid)
            {
                try
                {
                    equationValid = SearchForParen();
                }
                catch (InvalidCastException)
                {
                    // An operator given values it cannot take, such as "1 AND 1", fails.
                    equationValid = false;
                }
            }

            //Set the result value
            if (equationValid)
            {
                // After full reduction, the first element holds the answer. On failure ResultValue
                // stays 0.
                ResultValue = m_ValueList[0];
            }
            return equationValid;
        }

        /// <summary>
        /// Takes an equation as input and returns the result of evaluating
        /// the equation.  This is intended for testing.
        /// </summary>
        /// <param name="Equation"> The equation to evaluate </param>
        /// <param name="ResultValue"> The result value for the equation </param>
        /// <returns> True if Successful</returns>
        internal bool Evaluate(string Equation, out object ResultValue)
        {
            bool equationValid = true;
            ResultValue = 0;

            //If no text do not ask
            if (Equation.Length == 0)
            {
                return false;
            }

            //Get the values from the string strEquation
            equationValid = ExtractValues(Equation);

            //If we don't understand the equation, set the value to zero
            if (equationValid)
            {
                try
                {
                    equationValid = SearchForParen();
                }
                catch (InvalidCastException)
                {
                    // An operator given values it cannot take, such as "1 AND 1", fails.
                    equationValid = false;
                }
            }

            //Set the result value
            if (equationValid)
            {
                ResultValue = m_ValueList[0];
            }
            return equationValid;
        }


        /// <summary>
        /// Set the data vector that is used as the default dataVector for functions.
        /// </summary>
        /// <param name="dataVector">The data vector reference</param>
        public void SetSpectrumDataVector(DataVectorInterfaces.IDataVector dataVector)
        {
            // The stored data vector and quant results are handed to functions while ExtractValues
            // runs, so they must be set before Evaluate.
            m_SpectrumDataVector = dataVector;
        }


        /// <summary>
        /// Set the component result dictionary for reference before evaluation
        /// </summary>
        /// <param name="obj">the dictionary object</param>
        public void SetComponentResultDictionary(object obj) { m_QuantComponentResult = obj; }


        /// <summary>
        /// Set the uncertainty result dictionary for reference before evaluation
        /// </summary>
        /// <param name="obj">the dictionary object</param>
        public void SetUncertaintyResultDictionary(object obj) { m_QuantUncertaintyResult = obj; }


        /// <summary>
        /// Set the measurement result dictionary for reference before evaluation
        /// </summary>
        /// <param name="obj">the dictionary object</param>
        public void SetMeasurementResultDictionary(object obj) { m_QuantMeasurementResult = obj; }


        /// <summary>
        /// Set the composite result dictionary for reference before evaluation
        /// </summary>
        /// <param name="obj">the dictionary object</param>
        public void SetCompositeResultDictionary(object obj) { m_QuantCompositeResult = obj; }


        #region Extract values


        /// <summary>
        /// Exracts values from the equation and builds a list of
        /// operators and operands.
        /// </summary>
        /// <param name="Equation"> The equation to evaluate. </param>
        /// <returns> True for success </returns>
        private bool ExtractValues(string Equation)
        {
            string error;
            return ExtractValues(Equation, false, 0, 0, false, out error, false, null);
        }


        /// <summary>
        /// Extracts values from the equation and builds a list of operators and operands.
        /// </summary>
        /// <param name="Equation"> The equation to evaluate. </param>
        /// <param name="NumericOnly"> This should resolve in a simple double result</param>
        /// <param name="loWL"> low wavelength value </param>
        /// <param name="hiWL"> high wavelength value </param>
        /// <param name="doErrorTest"> Check the extracted values for errors </param>
        /// <param name="error"> The error identification string </param>
        /// <param name="GetXLimits">true if xlimits need to be fetched</param>
        /// <param name="xList">Reference to a list that will contain xaxis values</param>
        /// <returns> True for success </returns>
        private bool ExtractValues(string Equation, bool NumericOnly, double loWL,
            double hiWL, bool doErrorTest, out string error, bool GetXLimits, List<double> xList)
        {
            bool bret = true;
            EquationTypes eType;
            IEquationFunction func = null;
            string sub;
            string lastSeparator = "";
            string resultCategoryTag = CommandInterfaces.ResultIDFactory.ParameterResultID;
            object val = 0;
            double numValue = 0;
            bool AllGood = true;
            object res = null;

            int ch = 0;    //The number of characters found to be part of the element
            int sindex = 0;            //The equation index counter
            int len = Equation.Length;  //Equation length
            string LastStringValue = "";

            m_OperationList.Clear();
            m_ValueList.Clear();
            m_FunctionList.Clear();

            error = "";

            //Get the list separator
            string lsep = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;
            string dsep = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            //Make sure its a legal list sep (ie not the same as the decimal)
            if (lsep[0] == dsep[0])
                lsep = ";";

            //Modify valid separators
            validSeparators[0] = lsep[0];

            //Parse the string using the provided parser separators
            while (AllGood)
            {
                //Initialize all of the things at the start of the loop
                eType = EquationTypes.Equation_Illegal;
                func = null;
                val = 0;
                ch = 0;

                // The checks run in a fixed order: function names, then stored results, numbers,
                // quoted strings and operators. A stored result whose name starts with a function
                // name is read as the function.
                sub = Equation.Substring(sindex);
                //Get the proper element
                if (m_FunctionFactory.GetMatchingFunction(sub, out func, out ch))
                {
                    DataVectorInterfaces.IDataVector dataVector = null;

                    //Attach data vector if functions need it
                    if (func as ISupportDataVector != null)
                    {
                        ISupportDataVector iv = func as ISupportDataVector;
                        if (iv != null)
                        {
                            dataVector = m_SpectrumDataVector;
                            // Without a default data vector, the single stored data vector result
                            // is used. When there are zero or several, functions receive null.
                            if (m_SpectrumDataVector == null)
                            {
                                var list = m_ResultStore.GetListOfResultItems(CommandInterfaces.ResultIDFactory.DataVectorResultID);
                                if (list.Count == 1)
                                {
                                    Guid g = (list[0] as CommandInterfaces.IResultsComposite).ResultItemID;
                                    dataVector = m_ResultStore.GetResultObject
                                        (0,
                                        CommandInterfaces.ResultIDFactory.DataVectorResultID,
                                        g) as DataVectorInterfaces.IDataVector;
                                }
                            }
                            iv.SetDataVector(dataVector);
                        }
                    }

                    //Position of the closing parenthesis, once found
                    int bpos = ch;
                    // In numeric-only validation, any function that does not return double is
                    // rejected.
                    if (doErrorTest && NumericOnly && (func.ReturnType != typeof(double)))
                    {
                        error = string.Format(Properties.Resources.IDS_NonNumericFunc, func.BaseFunctionName);
                        AllGood = false;
                    }
                    else if (TestEquationForFunctionErrors(sub, func, loWL, hiWL, out error, out bpos, dataVector, GetXLimits, xList))
                    {
                        if (doErrorTest)
                        {
                            AllGood = false;
                        }
                    }

                    eType = EquationTypes.Equation_FunctionTag;

                    //Send quant results, if any
                    if (func as ISupportQuantComponent != null)
                    {
                        ISupportQuantComponent iv = func as ISupportQuantComponent;
                        if (iv != null)
                        {
                            iv.SetQuantComponentResult(m_QuantComponentResult);
                        }

                        if (doErrorTest)
                        {
                            //Check if name is correct
                            int start = ch + 1;
                            string internalName = sub.Substring(start, bpos - start).Trim('"');
                            var d = m_QuantComponentResult as Dictionary<string, double>;

                            if ((d != null) && (!d.ContainsKey(internalName)))
                            {
                                error = string.Format(Properties.Resources.IDS_InvalidArgument, internalName,
                                                      func.FunctionName);
                                AllGood = false;
                            }
                            // In error-test mode, parsing of quant functions resumes at the
                            // closing parenthesis. The component name is therefore not parsed as
                            // an expression.
                            ch = bpos;
                        }
                    }
                    if (func as ISupportQuantUncertainty != null)
                    {
                        if (doErrorTest)
                        {
                            ch = bpos;
                        }

                        ISupportQuantUncertainty iv = func as ISupportQuantUncertainty;
                        if (iv != null)
                        {
                            iv.SetQuantUncertaintyResult(m_QuantUncertaintyResult);
                        }
                    }
                    if (func as ISupportQuantMeasurement != null)
                    {
                        if (doErrorTest)
                        {
                            ch = bpos;
                        }

                        ISupportQuantMeasurement iv = func as ISupportQuantMeasurement;
                        if (iv != null)
                        {
                            iv.SetQuantMeasurementResult(m_QuantMeasurementResult);
                        }
                    }
                    if (func as ISupportQuantComposite != null)
                    {
                        if (doErrorTest)
                        {
                            ch = bpos;
                        }

                        ISupportQuantComposite iv = func as ISupportQuantComposite;
                        if (iv != null)
                        {
                            iv.SetQuantCompositeResult(m_QuantCompositeResult);
                        }
                    }

                    lastSeparator = "";     //No separator since this element
                }
                else if ((m_ResultStore != null) &&
                    m_ResultStore.FindResultObjectByName(sub, resultCategoryTag, ref res, ref ch))
                {
                    //Determine if its a result object
                    if (res != null)
                    {
                        // Integer results widen to long or ulong. Types not listed, such as
                        // Decimal, keep val at 0 but are still added as a value.
                        TypeCode code = Type.GetTypeCode(res.GetType());

                        switch (code)
                        {
                            case TypeCode.Int16:
                            case TypeCode.Int32:
                            case TypeCode.Int64:
                                val = Convert.ChangeType(res, typeof(long));
                                break;
                            case TypeCode.UInt16:
                            case TypeCode.UInt32:
                            case TypeCode.UInt64:
                                val = Convert.ChangeType(res, typeof(ulong));
                                break;
                            case TypeCode.Single:
                                val = res;
                                break;
                            case TypeCode.Double:
                                val = res;
                                break;
                            case TypeCode.Boolean:
                                val = res;
                                break;
                            case TypeCode.DateTime:
                                //Get Date
                                val = res;
                                break;
                            case TypeCode.String:
                                EquationTypes etopt = EquationTypes.Equation_ResultTag;
                                // A text result stays text only when the element just before it is
                                // '&', so that it can be concatenated. In every other position it
                                // goes through ConvertStringToDouble. The previous element is
                                // looked at only when more than one element is already in the
                                // list.
                                if (m_OperationList.Count > 1)
                                {
                                    etopt = m_OperationList[m_OperationList.Count - 1];
                                }
                                if (etopt == EquationTypes.Equation_StringAdd)
                                {
                                    val = res;
                                }
                                else
                                {
                                    EqUtils.ConvertStringToDouble(res, out val, dsep[0]);
                                }
                                break;
                        }

                        eType = EquationTypes.Equation_ResultTag;
                    }
                    lastSeparator = "";     //No separator since this element
                }
                //Determine the type of element (result, literal, operator...)
                else if (GetNumericType(sub, out eType, out ch, out numValue))
                {
                    val = numValue;
                    lastSeparator = "";     //No separator since this element
                }
                else if (GetStringType(sub, out eType, out ch, out LastStringValue))
                {
                    val = LastStringValue;
                    lastSeparator = "";     //No separator since this element
                }
                else if (GetExpressionElementType(sub, out eType, out ch))
                {
                    //Test during previous result tag for subtract operation
                    if (eType == EquationTypes.Equation_Subtract)
                    {
                        EquationTypes prevOper = EquationTypes.Equation_Illegal;
                        if (m_OperationList.Count > 0)
                        {
                            prevOper = m_OperationList[m_OperationList.Count - 1];
                        }
                        // lastSeparator holds the last separator character consumed. A '-' that
                        // follows a list separator after a result or a ')', as in "f(a;-1)" or
                        // "f(g(a);-1)", is a sign, not a subtraction. A '-' at the start, or after
                        // anything that is not a value or a right parenthesis, is also a sign. For
                        // example, "2*-3" becomes 2 * (-1 * 3) = -6.
                        if ((lastSeparator.Length > 0) && (lastSeparator.Equals(lsep)) && (m_OperationList.Count > 0) &&
                            ((prevOper == EquationTypes.Equation_ResultTag) || (prevOper == EquationTypes.Equation_RightParen)))
                        {
                            eType = EquationTypes.Equation_Negative;
                        }
                        else if (m_OperationList.Count > 0)  //Look for unary minus
                        {
                            // Only a value or a closing parenthesis before '-' makes it a binary
                            // subtract. After a logic value, a function or another operator it is
                            // taken as a sign.
                            if ((prevOper != EquationTypes.Equation_ResultTag) && (prevOper != EquationTypes.Equation_RightParen))
                                eType = EquationTypes.Equation_Negative;
                        }
                        else
                        {
                            eType = EquationTypes.Equation_Negative;
                        }
                    }
                    else if ((eType == EquationTypes.Equation_TrueLiteral) ||
                              (eType == EquationTypes.Equation_FalseLiteral))
                    {
                        if (eType == EquationTypes.Equation_TrueLiteral)
                        {
                            val = true;
                        }
                        else
                        {
                            val = false;
                        }
                        // TRUE and FALSE are stored as logic values holding a bool.
                        eType = EquationTypes.Equation_LogicTag;
                    }


                    lastSeparator = "";     //No separator since this element
                }
                else
                {
                    // Unrecognised text is reported up to the next separator. Outside error-test
                    // mode it is skipped, and parsing continues after it.
                    int ind = sub.IndexOfAny(validSeparators);

                    if (ind < 0)
                    {
                        ch = sub.Length;
                        error = string.Format(Properties.Resources.IDS_ExpressionIllegalChar, sub);
                        if (doErrorTest)
                        {
                            //doErrorTest, don't continue
                            AllGood = false;
                        }
                    }
                    else if (ind > 0)
                    {
                        //This element will contain all of the strings
                        //up to the proper character for continuing
                        ch = ind;
                        string bad = sub.Substring(0, ind);
                        error = string.Format(Properties.Resources.IDS_ExpressionIllegalChar, bad);
                        if (doErrorTest)
                        {
                            //doErrorTest, don't continue
                            AllGood = false;
                        }
                    }
                    else
                    {
                        // A lone separator is consumed. Any separator other than a space is
                        // remembered in lastSeparator for the unary minus check.
                        ch = 1;
                        if (sub[0] != ' ')
                        {
                            lastSeparator = sub.Substring(0, 1);               //Remember the separator
                        }
                    }
                }

                if (eType != EquationTypes.Equation_Illegal)
                {
                    if (eType == EquationTypes.Equation_Negative)
                    {
                        //Split value into two
                        m_OperationList.Add(EquationTypes.Equation_ResultTag);
                        // A unary minus becomes two elements, -1 and Negative, so the following
                        // operand is multiplied by -1 in the first math pass. "2/-3" therefore
                        // reduces -1 and 3 to -3 before 2/-3 runs.
                        m_ValueList.Add(-1.0);
                        m_FunctionList.Add(func);
                        m_OperationList.Add(EquationTypes.Equation_Negative);
                        m_ValueList.Add(0);
                        m_FunctionList.Add(func);
                    }
                    else
                    {
                        //Add element to the equation list
                        m_OperationList.Add(eType);
                        m_ValueList.Add(val);
                        m_FunctionList.Add(func);
                    }
                }

                //Increment the character counter
                sindex += ch;

                //Check for more characters in the equation string
                if (sindex >= len)
                {
                    AllGood = false;
                }
            }

            //Add result tag if not evaluating an assignment statement
            if ((m_OperationList.Count == 0) && (Equation.Length > 0))
            {
                // When nothing was recognised, the whole text becomes one value holding the
                // original string. IsValidVariableName relies on this.
                m_OperationList.Add(EquationTypes.Equation_ResultTag);
                m_ValueList.Add(Equation);
                m_FunctionList.Add(func);
            }

            return bret;
        }


        /// <summary>
        /// Look for parenthesis and evaluate any part of the equation
        /// that is enclosed in a set of parenthesis.
        /// </summary>
        /// <returns> True for success </returns>
        private bool SearchForParen()
        {
            bool bret = true;
            EquationTypes e;

            int NumParts;   //Number of parts of equation including all elements and operands
            int LeftParenIndex = 0;       //The position of the Left Paren 
            int RightParenIndex = 0;      //The position of the Right paren
            bool AllGood;
            bool GotLeftParen = false;

            NumParts = m_OperationList.Count;
            if (NumParts == 0) { return false; }
            // Start the scan loop
            AllGood = true;

            int ind = 0;

            //Loop through all parts of the equation until you are
            //done identifying left and right parenthesis
            while (AllGood)
            {
                e = m_OperationList[ind];

                // Each '(' seen while scanning replaces LeftParenIndex, so the first ')' reached
                // closes the innermost pair. That pair is reduced and the scan restarts from index
                // 0 until no pair remains.
                if (GotLeftParen == true)
                {
                    if (e == EquationTypes.Equation_LeftParen)
                    {
                        LeftParenIndex = ind;
                        GotLeftParen = true;
                    }


                    if (e == EquationTypes.Equation_RightParen)
                    {
                        RightParenIndex = ind;      //Record proper index
                        GotLeftParen = false;

                        // Clear temporary list
                        m_SubOperationList.Clear();
                        m_SubValueList.Clear();
                        m_SubFunctionList.Clear();

                        bool functionAtFront = false;
                        // When a function element sits just before '(' and the first element
                        // inside is a value, the function is put at the front of the sub list. The
                        // reduction inside the parentheses then applies the function to its
                        // reduced arguments.
                        if ((LeftParenIndex - 1 >= 0) &&
                            (m_OperationList[LeftParenIndex - 1] == EquationTypes.Equation_FunctionTag) &&
                            (m_OperationList[LeftParenIndex + 1] == EquationTypes.Equation_ResultTag))
                        {
                            functionAtFront = true;
                            m_SubOperationList.Add(m_OperationList[LeftParenIndex - 1]);
                            m_SubFunctionList.Add(m_FunctionList[LeftParenIndex - 1]);
                            m_SubValueList.Add(m_ValueList[LeftParenIndex - 1]);
                        }

                        //Evaluate this equation but not including any parenthesis
                        EvaluateSubEquation(LeftParenIndex + 1, RightParenIndex, true);

                        //Remove the left parenthesis item
                        m_OperationList.RemoveAt(LeftParenIndex);
                        m_FunctionList.RemoveAt(LeftParenIndex);
                        m_ValueList.RemoveAt(LeftParenIndex);

                        int previndex = LeftParenIndex;

                        //Remove the right parenthesis item
                        for (; m_OperationList[LeftParenIndex] != EquationTypes.Equation_RightParen; LeftParenIndex++) { }
                        m_OperationList.RemoveAt(LeftParenIndex);
                        m_FunctionList.RemoveAt(LeftParenIndex);
                        m_ValueList.RemoveAt(LeftParenIndex);

                        //If a function, remove it too
                        if (functionAtFront)
                        {
                            // The reduced function result is written back where the arguments
                            // were. The function element left before the removed '(' is therefore
                            // stale and is removed here. It lies before previndex, so removing it
                            // does not shift the two removals above.
                            m_OperationList.RemoveAt(previndex - 1);
                            m_FunctionList.RemoveAt(previndex - 1);
                            m_ValueList.RemoveAt(previndex - 1);
                        }

                        //Change the size of the equation size
                        NumParts = m_OperationList.Count;
                        // Indices are no longer valid after the removals, so the scan restarts
                        // from the start of the list.
                        ind = 0;
                    }
                    else
                    {
                        ind++;
                    }
                }
                else
                {
                    if (e == EquationTypes.Equation_LeftParen)
                    {
                        LeftParenIndex = ind;      //Record proper index
                        GotLeftParen = true;
                    }
                    ind++;  //Some matching for the first LeftParen
                }

                //If we've gone past the end of the equation list reset all
                if (ind >= NumParts)
                {
                    AllGood = false;
                }
            }

            //Now work on what's left which should have exactly one result
            NumParts = m_OperationList.Count;
            if (bret && NumParts > 0)
            {
                m_SubOperationList.Clear();
                m_SubValueList.Clear();
                m_SubFunctionList.Clear();

                //Work on the rest of the equation
                bret = EvaluateSubEquation(0, NumParts, false);
            }
            // "()" leaves nothing once its parentheses are removed, and that is no result.
            return bret && (NumParts > 0);
        }


        /// <summary>
        /// Evaluate an equation between the LeftIndex and the
        /// RightIndex.
        /// </summary>
        /// <param name="LeftIndex"> The left index of the equation </param>
        /// <param name="RightIndex"> The right index of the equation </param>
        /// <param name="hasParenthesis"> This equation has parenthesis </param>
        /// <returns> True for success </returns>
        private bool EvaluateSubEquation(int LeftIndex, int RightIndex, bool hasParenthesis)
        {
            bool bret = true;
            int j = 0;

            if ((RightIndex - LeftIndex) > 0)
            {
                //Load the value and operator lists into a sub list
                for (j = LeftIndex; j < RightIndex; j++)
                {
                    m_SubOperationList.Add(m_OperationList[j]);
                    m_SubFunctionList.Add(m_FunctionList[j]);
                    m_SubValueList.Add(m_ValueList[j]);
                }

                //Reduce the equation one step
                bret = ReduceEquation(hasParenthesis);

                int x = LeftIndex;
                //Load the values from the sublist
                for (int i = 0; i < m_SubValueList.Count; i++)
                {
                    // The reduced elements overwrite the start of the range. The leftover
                    // positions up to RightIndex are then removed. For example, five elements at
                    // 3..7 that reduce to one leave that one at 3, and four removals happen at
                    // index 4.
                    m_OperationList[LeftIndex + i] = m_SubOperationList[i];
                    m_ValueList[LeftIndex + i] = m_SubValueList[i];
                    m_FunctionList[LeftIndex + i] = m_SubFunctionList[i];
                    x++;
                }

                //Delete remainder of the equation
                for (j = x; j < RightIndex; j++)
                {
                    m_OperationList.RemoveAt(x);
                    m_ValueList.RemoveAt(x);
                    m_FunctionList.RemoveAt(x);
                }
            }
            return bret;
        }


        /// <summary>
        /// Take the highest level function or sets of functions
        /// and reduce the level one step.
        /// </summary>
        /// <param name="hasParenthesis"> This equation has parenthesis </param>
        /// <returns> True for success </returns>
        private bool ReduceEquation(bool hasParenthesis)
        {
            bool bret = true;   //The return value
                                //Execute any unary functions first
            if (ScanForFunction(hasParenthesis) < 0)
            {
                bret = false;
            }

            //Do the multiply and divide functions first.  This implements
            //the mathematical statement about order of operations.  As we
            //get things figured out, bret (the success of the operation)
            //will be set to false and then no further operations will
            //take place
            if (bret)
            {
                // The passes follow the order of m_MathTypes, and each type is reduced completely
                // before the next. All math finishes before any compare, and all compares finish
                // before And/Or. For example, "1+2>2 AND 1" reduces to 3>2 and then to the logic
                // step.
                foreach (EquationTypes et in m_MathTypes)
                {
                    if (ScanForOperation(et) < 0)
                    {
                        bret = false;
                        break;
                    }
                }
            }

            //Now do the compare operations next
            if (bret)
            {
                foreach (EquationTypes et in m_CompareTypes)
                {
                    if (ScanForOperation(et) < 0)
                    {
                        bret = false;
                        break;
                    }
                }
            }

            //Do the and/or operations next
            if (bret)
            {
                foreach (EquationTypes et in m_LogicTypes)
                {
                    if (ScanForOperation(et) < 0)
                    {
                        bret = false;
                        break;
                    }
                }
            }

            //Now do any remaining general functions like abs, int...
            if (ScanForFunction(false) < 0)
            {
                bret = false;
            }
            return bret;
        }


        /// <summary>
        /// Execute all math operations of the desired type in the list
        /// </summary>
        /// <param name="OperationType"> The type of the operation </param>
        /// <returns> The number of elements in the sub equation </returns>
        private int ScanForOperation(EquationTypes OperationType)
        {
            object Result = 0;
            bool BoolResult = false;
            bool BoolValue = false;
            bool OperationSucceeded = true;
            bool error = false;

            int i = 0;
            int NumParts = m_SubOperationList.Count;

            char decSep = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];

            while (OperationSucceeded)
            {
                // Operations of one type are reduced left to right, and the scan restarts at 0
                // after each reduction. For example, "10-2-3" becomes 8-3 and then 5.
                if (m_SubOperationList[i] == OperationType)
                {
                    // An operator at the very start or end of the sub list has no operand on one
                    // side. That is reported as -1, which stops the remaining passes in
                    // ReduceEquation.
                    if ((i - 1 >= 0) && (i < NumParts - 1))
                    {
                        EquationTypes et = m_SubOperationList[i - 1];
                        EquationTypes fut = m_SubOperationList[i + 1];

                        // When a neighbour is still a function or another operator, this pass
                        // stops without an error. The operation is left in place for the list as
                        // it stands.
                        if (((et == EquationTypes.Equation_ResultTag) || (et == EquationTypes.Equation_LogicTag)) &&
                            ((fut == EquationTypes.Equation_ResultTag) || (fut == EquationTypes.Equation_LogicTag)))
                        {
                            //Get the types of the result variables (Note they
                            //can be literals)
                            Result = 0;
                            TypeCode tc1 = Type.GetTypeCode(m_SubValueList[i - 1].GetType());
                            TypeCode tc2 = Type.GetTypeCode(m_SubValueList[i + 1].GetType());
                            object val1 = m_SubValueList[i - 1];
                            object val2 = m_SubValueList[i + 1];

                            // A string next to a double is turned into a number when it parses.
                            // '&' skips this step because it always works on the text form.
                            if ((tc1 != tc2) && (OperationType != EquationTypes.Equation_StringAdd))
                            {
                                //Convert string to double
                                if ((tc1 == TypeCode.Double) && (tc2 == TypeCode.String))
                                {
                                    object value;
                                    if (EqUtils.ConvertStringToDouble(m_SubValueList[i + 1], out value, decSep))
                                    {
                                        m_SubValueList[i + 1] = value;
                                    }
                                }
                                else if ((tc1 == TypeCode.String) && (tc2 == TypeCode.Double))
                                {
                                    object value;
                                    if (EqUtils.ConvertStringToDouble(m_SubValueList[i - 1], out value, decSep))
                                    {
                                        m_SubValueList[i - 1] = value;
                                    }
                                }

                                tc1 = Type.GetTypeCode(m_SubValueList[i - 1].GetType());
                                tc2 = Type.GetTypeCode(m_SubValueList[i + 1].GetType());
                            }

                            if (OperationType == EquationTypes.Equation_StringAdd)
                            {
                                if (tc1 == TypeCode.DateTime)
                                {
                                    val1 = EqUtils.ConvertDateTimeToString(val1);
                                }

                                if (tc2 == TypeCode.DateTime)
                                {
                                    val2 = EqUtils.ConvertDateTimeToString(val2);
                                }

                                Result = val1.ToString() + val2.ToString();
                            }
                            else if ((OperationType == EquationTypes.Equation_Add) &&
                                     ((tc1 == TypeCode.String) || (tc2 == TypeCode.String)))
                            {
                                // '+' with any string operand concatenates instead of adding. For
                                // example, "a" + 1 gives "a1".
                                Result = m_SubValueList[i - 1].ToString() + m_SubValueList[i + 1].ToString();
                            }
                            else
                            {
                                //Convert singles to double
                                if (tc1 != tc2)
                                {
                                    // When either side is float or double and neither is text or
                                    // a date, both sides are converted to double before the
                                    // arithmetic.
                                    if (((tc1 == TypeCode.Double) || (tc2 == TypeCode.Double) ||
                                        (tc1 == TypeCode.Single) || (tc2 == TypeCode.Single)) &&
                                        (tc1 != TypeCode.String) && (tc2 != TypeCode.String) &&
                                        (tc1 != TypeCode.DateTime) && (tc2 != TypeCode.DateTime))
                                    {
                                        if (tc1 != TypeCode.Double)
                                        {
                                            m_SubValueList[i - 1] = Convert.ChangeType(m_SubValueList[i - 1], typeof(double));
                                        }

                                        if (tc2 != TypeCode.Double)
                                        {
                                            m_SubValueList[i + 1] = Convert.ChangeType(m_SubValueList[i + 1], typeof(double));
                                        }

                                        tc1 = TypeCode.Double;
                                        tc2 = TypeCode.Double;
                                    }
                                }


                                //Convert integer types to long
                                long val1L = 0;
                                long val2L = 0;
                                // All integer types, signed or unsigned, are handled as long.
                                // Converting a UInt64 above long.MaxValue throws.
                                if (tc1 == TypeCode.Int16 ||
                                    tc1 == TypeCode.Int32 ||
                                    tc1 == TypeCode.Int64 ||
                                    tc1 == TypeCode.UInt16 ||
                                    tc1 == TypeCode.UInt32 ||
                                    tc1 == TypeCode.UInt64)
                                {
                                    val1L = (long)Convert.ChangeType(m_SubValueList[i - 1], typeof(long));
                                    tc1 = TypeCode.Int64;
                                }

                                if (tc2 == TypeCode.Int16 ||
                                    tc2 == TypeCode.Int32 ||
                                    tc2 == TypeCode.Int64 ||
                                    tc2 == TypeCode.UInt16 ||
                                    tc2 == TypeCode.UInt32 ||
                                    tc2 == TypeCode.UInt64)
                                {
                                    val2L = (long)Convert.ChangeType(m_SubValueList[i + 1], typeof(long));
                                    tc2 = TypeCode.Int64;
                                }


                                //Trap invalid case
                                if (tc1 != tc2)
                                {
                                    error = true;
                                    break;
                                }


                                switch (OperationType)
                                {
                                    case EquationTypes.Equation_Modulo:
                                        if (tc1 == TypeCode.Int64)
                                        {
                                            // Integer operations run in long and the result is
                                            // stored as a double. Division therefore truncates: 7
                                            // / 2 on two stored integer results gives 3.0. Numeric
                                            // literals are always parsed as double, so this path
                                            // needs integer results taken from the result store.
                                            Result = (double)(val1L % val2L);
                                        }
                                        else
                                        {
                                            // Modulo on doubles truncates the quotient toward zero
                                            // and subtracts, so the sign follows the left operand.
                                            // For example, 7.5 MOD 2 gives temp 3 and a result of
                                            // 1.5, and -7.5 MOD 2 gives temp -3 and a result of
                                            // -1.5. The cast to int limits the quotient to the int
                                            // range.
                                            int temp = (int)((double)m_SubValueList[i - 1] / (double)m_SubValueList[i + 1]);
                                            Result = (double)m_SubValueList[i - 1] - (temp * (double)m_SubValueList[i + 1]);
                                        }
                                        break;
                                    case EquationTypes.Equation_Negative:
                                    case EquationTypes.Equation_Multiply:
                                        if (tc1 == TypeCode.Int64)
                                        {
                                            Result = (double)(val1L * val2L);
                                        }
                                        else
                                        {
                                            Result = (double)m_SubValueList[i - 1] * (double)m_SubValueList[i + 1];
                                        }
                                        break;
                                    case EquationTypes.Equation_Divide:
                                        if (tc1 == TypeCode.Int64)
                                        {
                                            Result = (double)(val1L / val2L);
                                        }
                                        else
                                        {
                                            Result = (double)m_SubValueList[i - 1] / (double)m_SubValueList[i + 1];
                                        }
                                        break;
                                    case EquationTypes.Equation_Add:
                                        if (tc1 == TypeCode.Int64)
                                        {
                                            Result = (double)(val1L + val2L);
                                        }
                                        else
                                        {
                                            Result = (double)m_SubValueList[i - 1] + (double)m_SubValueList[i + 1];
                                        }

                                        break;
                                    case EquationTypes.Equation_Subtract:
                                        if (tc1 == TypeCode.DateTime)
                                        {
                                            // Subtracting two DateTime values gives the difference
                                            // in seconds as a double.
                                            Result = ((DateTime)val1).Subtract((DateTime)val2).TotalSeconds;
                                        }
                                        else if (tc1 == TypeCode.Int64)
                                        {
                                            Result = (double)(val1L - val2L);
                                        }
                                        else
                                        {
                                            Result = (double)m_SubValueList[i - 1] - (double)m_SubValueList[i + 1];
                                        }
                                        break;
                                    case EquationTypes.Equation_GreaterThan:
                                        if (tc1 == TypeCode.DateTime)
                                        {
                                            BoolResult = (((DateTime)val1).CompareTo((DateTime)val2) > 0);
                                        }
                                        else if (tc1 == TypeCode.Int64)
                                        {
                                            BoolResult = (val1L > val2L);
                                        }
                                        else
                                        {
                                            BoolResult = ((double)m_SubValueList[i - 1] > (double)m_SubValueList[i + 1]);
                                        }

                                        BoolValue = true;
                                        break;
                                    case EquationTypes.Equation_GreaterThanOrEqualTo:
                                        if (tc1 == TypeCode.DateTime)
                                        {
                                            BoolResult = (((DateTime)val1).CompareTo((DateTime)val2) >= 0);
                                        }
                                        else if (tc1 == TypeCode.Int64)
                                        {
                                            BoolResult = (val1L >= val2L);
                                        }
                                        else
                                        {
                                            BoolResult = ((double)m_SubValueList[i - 1] >= (double)m_SubValueList[i + 1]);
                                        }

                                        BoolValue = true;
                                        break;
                                    case EquationTypes.Equation_LessThan:
                                        if (tc1 == TypeCode.DateTime)
                                        {
                                            BoolResult = (((DateTime)val1).CompareTo((DateTime)val2) < 0);
                                        }
                                        else if (tc1 == TypeCode.Int64)
                                        {
                                            BoolResult = (val1L < val2L);
                                        }
                                        else
                                        {
                                            BoolResult = ((double)m_SubValueList[i - 1] < (double)m_SubValueList[i + 1]);
                                        }
                                        BoolValue = true;
                                        break;
                                    case EquationTypes.Equation_LessThanOrEqualTo:
                                        if (tc1 == TypeCode.DateTime)
                                        {
                                            BoolResult = (((DateTime)val1).CompareTo((DateTime)val2) <= 0);
                                        }
                                        else if (tc1 == TypeCode.Int64)
                                        {
                                            BoolResult = (val1L <= val2L);
                                        }
                                        else
                                        {
                                            BoolResult = ((double)m_SubValueList[i - 1] <= (double)m_SubValueList[i + 1]);
                                        }

                                        BoolValue = true;
                                        break;
                                    case EquationTypes.Equation_And:
                                        BoolResult = (bool)m_SubValueList[i - 1] && (bool)m_SubValueList[i + 1];
                                        BoolValue = true;
                                        break;
                                    case EquationTypes.Equation_EqualTo:
                                        if (tc1 == TypeCode.String)
                                        {
                                            // String comparison uses string.Equals, which is
                                            // ordinal and case-sensitive.
                                            BoolResult = ((string)m_SubValueList[i - 1]).Equals((string)m_SubValueList[i + 1]);
                                        }
                                        else if (tc1 == TypeCode.Boolean)
                                        {
                                            BoolResult = ((bool)m_SubValueList[i - 1] == (bool)m_SubValueList[i + 1]);
                                        }
                                        else if (tc1 == TypeCode.DateTime)
                                        {
                                            BoolResult = (((DateTime)val1).CompareTo((DateTime)val2) == 0);
                                        }
                                        else if (tc1 == TypeCode.Int64)
                                        {
                                            BoolResult = (val1L == val2L);
                                        }
                                        else
                                        {
                                            BoolResult = ((double)m_SubValueList[i - 1] == (double)m_SubValueList[i + 1]);
                                        }

                                        BoolValue = true;
                                        break;
                                    case EquationTypes.Equation_NotEqualTo:
                                        if (tc1 == TypeCode.String)
                                        {
                                            BoolResult = (!((string)m_SubValueList[i - 1]).Equals((string)m_SubValueList[i + 1]));
                                        }
                                        else if (tc1 == TypeCode.Boolean)
                                        {
                                            BoolResult = (!((bool)m_SubValueList[i - 1] == (bool)m_SubValueList[i + 1]));
                                        }
                                        else if (tc1 == TypeCode.DateTime)
                                        {
                                            BoolResult = (((DateTime)val1).CompareTo((DateTime)val2) != 0);
                                        }
                                        else if (tc1 == TypeCode.Int64)
                                        {
                                            BoolResult = !(val1L == val2L);
                                        }
                                        else
                                        {
                                            BoolResult = (!((double)m_SubValueList[i - 1] == (double)m_SubValueList[i + 1]));
                                        }
                                        BoolValue = true;
                                        break;
                                    case EquationTypes.Equation_Or:
                                        BoolResult = (bool)m_SubValueList[i - 1] || (bool)m_SubValueList[i + 1];
                                        BoolValue = true;
                                        break;
                                    default:
                                        break;
                                }
                            }

                            // Comparisons and And/Or leave a logic element. Arithmetic leaves a
                            // value element. Either one replaces the left operand, and the
                            // operator and right operand are removed.
                            if (BoolValue)
                            {
                                m_SubValueList[i - 1] = BoolResult;
                                m_SubOperationList[i - 1] = EquationTypes.Equation_LogicTag;
                            }
                            else
                            {
                                m_SubValueList[i - 1] = Result;
                                m_SubOperationList[i - 1] = EquationTypes.Equation_ResultTag;
                            }
                            m_SubFunctionList[i - 1] = null;
                            // Each list loses two entries at the same index i, the operator and
                            // then the right operand. This keeps the three parallel lists aligned.
                            m_SubValueList.RemoveAt(i);
                            m_SubValueList.RemoveAt(i);
                            m_SubOperationList.RemoveAt(i);
                            m_SubOperationList.RemoveAt(i);
                            m_SubFunctionList.RemoveAt(i);
                            m_SubFunctionList.RemoveAt(i);

                            //Loop all over
                            i = 0;
                            NumParts = m_SubOperationList.Count;
                        }
                        else
                        {
                            OperationSucceeded = false;
                        }
                    }
                    else
                    {
                        error = true;
                        OperationSucceeded = false;
                    }
                }
                else
                {
                    i++;
                }

                if (i >= NumParts)
                {
                    OperationSucceeded = false;
                }
            }

            if (error)
            {
                NumParts = -1;
            }
            else
            {
                NumParts = m_SubOperationList.Count;
            }
            return NumParts;
        }

        /// <summary>
        /// Execute any step that has a function
        /// </summary>
        /// <param name="UnaryOnly"> Test for unary operation first </param>
        /// <returns> The number of elements in the sub equation </returns>
        private int ScanForFunction(bool UnaryOnly)
        {
            object Result = 0;
            bool error = false;
            int i = 0;
            int NumParts = m_SubOperationList.Count;
            bool OperationSucceeded = true;
            List<object> ParamList = new List<object>();

            //Loop through the equation and look for functions
            while (OperationSucceeded)
            {
                if (m_SubOperationList[i] == EquationTypes.Equation_FunctionTag)
                {
                    IEquationFunction func = m_SubFunctionList[i];

                    //Get the actual function
                    if (func != null)
                    {
                        // In the unary pass, functions that take arguments are skipped. They run
                        // in the final pass after their arguments are reduced.
                        if (UnaryOnly && (func.NumberOfParameters != 0))
                        {
                            //Unary functions must have zero arguments
                            i++;
                            continue;
                        }

                        //Now execute any functions
                        if (func.NumberOfParameters == 0)
                        {
                            try
                            {
                                func.ExecuteFunction(null, out Result);
                            }
                            catch
                            {
                                // A function that throws yields "" for string functions and 0.0
                                // otherwise. The exception is logged and evaluation continues.
                                if (func.ReturnType == typeof(string))
                                {
                                    Result = "";
                                }
                                else
                                {
                                    Result = 0.0;
                                }

                                Logging.LogException();
                            }

                            m_SubValueList[i] = Result;
                            m_SubOperationList[i] = EquationTypes.Equation_ResultTag;
                            m_SubFunctionList[i] = null;
                        }
                        else //more than one parameter
                        {
                            ParamList.Clear();
                            bool Error = false;

                            //Store the existing number of parameters
                            int prevNumParam = func.NumberOfParameters;

                            //Might be an expandable function
                            if (func.NumberOfParameters == -1)
                            {
                                // A variable-argument function (-1) is given 2 for the collection
                                // loop. It is then set to the count actually found and restored
                                // below, because the same function object can be executed again in
                                // later evaluations.
                                func.NumberOfParameters = 2;
                            }

                            int numParam = 0;   //Number of parameters we think we have.
                            // Arguments are the run of consecutive values or logic values right
                            // after the function. Separators are never stored as elements, so
                            // "f(1+2;3)" reaches here as F, 3, 3 once the math passes are done.
                            // Slots past the first non-value are filled with -1.0, and only the
                            // real ones are counted in numParam and removed afterwards.
                            for (int k = Math.Max(func.NumberOfParameters, m_SubValueList.Count - 1),
                                 j = 0; j < k; j++)
                            {
                                if (Error)
                                {
                                    ParamList.Add(-1.0);
                                    continue;
                                }

                                //Make sure we have parameter 2.
                                if (i + 1 + j >= m_SubOperationList.Count)
                                {
                                    Error = true;
                                    ParamList.Add(-1.0);
                                }
                                else
                                {
                                    //Make sure we have a result or a logic setting
                                    if ((m_SubOperationList[i + 1 + j] != EquationTypes.Equation_ResultTag) &&
                                        (m_SubOperationList[i + 1 + j] != EquationTypes.Equation_LogicTag))
                                    {
                                        Error = true;
                                        ParamList.Add(-1.0);
                                    }
                                    else
                                    {
                                        ParamList.Add(m_SubValueList[i + 1 + j]);
                                        numParam++; //Count only ones that are found.
                                    }
                                }
                            }

                            //Set the number of parameters based on how many we had.
                            func.NumberOfParameters = numParam;

                            //Attempt to evaluate the function
                            try
                            {
                                func.ExecuteFunction(ParamList.ToArray(), out Result);
                            }
                            catch
                            {
                                if (func.ReturnType == typeof(string))
                                {
                                    Result = "";
                                }
                                else
                                {
                                    Result = 0.0;
                                }

                                Logging.LogException();
                            }

                            //Put the old value back in case the function gets called again.
                            func.NumberOfParameters = prevNumParam;

                            //Set the results
                            m_SubValueList[i] = Result;
                            m_SubOperationList[i] = EquationTypes.Equation_ResultTag;
                            m_SubFunctionList[i] = null;

                            //Remove the extra operations and values
                            for (int j = 0; j < numParam; j++)
                            {
                                m_SubValueList.RemoveAt(i + 1);
                                m_SubOperationList.RemoveAt(i + 1);
                                m_SubFunctionList.RemoveAt(i + 1);
                            }
                        }

                        //Redo the function check after each change
                        i = 0;
                        NumParts = m_SubOperationList.Count;
                    }
                }
                else
                {
                    i++;
                }

                if (i >= NumParts)
                {
                    OperationSucceeded = false;
                }
            }

            if (error)
            {
                NumParts = -1;
            }
            else
            {
                NumParts = m_SubOperationList.Count;
            }
            return NumParts;
        }
        #endregion //Extract values


        #region Element Operations

        /// <summary>
        /// Given a string expression from an equation, get the type
        /// of the element based on the element as the equation is
        /// being elaborated
        /// </summary>
        /// <param name="Expression"> The expression to test </param>
        /// <param name="EquationType"> The type of equation </param>
        /// <param name="NumChars"> The number of characters in the element</param>
        /// <returns> True for success </returns>
        private bool GetExpressionElementType(string Expression, out EquationTypes EquationType, out int NumChars)
        {
            bool bret = false;
            int i = 0;
            NumChars = 0;
            EquationType = EquationTypes.Equation_Illegal;

            foreach (string s in m_Elements)
            {
                // Matching ignores case, because the input is upper-cased and compared with the
                // upper-case element strings.
                if ((Expression.Length >= s.Length) &&
                    (Expression.Substring(0, s.Length).ToUpper().CompareTo(s) == 0))
                {
                    i = m_Elements.IndexOf(s);  //Get the proper entry for matching the type
                    EquationType = m_ElementTypes[i];
                    NumChars = s.Length;
                    bret = true;
                    break;
                }
            }
            return bret;
        }


        /// <summary>
        /// Given an equation type, return a string corresponding to the type
        /// </summary>
        /// <param name="EquationType"> The desired type to convert </param>
        /// <returns> The string identifier that represents the type</returns>
        private string GetStringElementForEquationType(EquationTypes EquationType)
        {
            string str = "";
            for (int i = 0; i < m_ElementTypes.Count; i++)
            {
                // The first string for a type is returned, so EqualTo gives "==" and NotEqualTo
                // gives "!=".
                if (m_ElementTypes[i] == EquationType)
                {
                    str = m_Elements[i];
                    break;
                }
            }
            return str;
        }


        /// <summary>
        /// Given a string expression from an equation, test to see if the
        /// expression represents a string and record the type, length and value
        /// </summary>
        /// <param name="Expression"> The expression to test </param>
        /// <param name="EquationType"> The type of equation </param>
        /// <param name="NumChars"> The length of the element string </param>
        /// <param name="ResultString"> A string containing the string value </param>
        /// <returns> True for success </returns>
        private bool GetStringType(string Expression, out EquationTypes EquationType, out int NumChars, out string ResultString)
        {
            bool bret = false;
            int i = 0;
            NumChars = 0;
            ResultString = "";

            EquationType = EquationTypes.Equation_Illegal;

            // A string runs to the next double quote, with no escape sequence. An unterminated
            // quote is not a string. NumChars includes both quotes, so "ab" in quotes takes 4
            // characters.
            if (Expression.Substring(0, 1).CompareTo("\"") == 0)
            {
                int len = Expression.Length;
                bool done = false;

                i = 1;
                while (i < len)
                {
                    if (Expression.Substring(i, 1).CompareTo("\"") == 0)
                    {
                        done = true;
                        break;
                    }
                    i++;
                }

                if (done)
                {
                    ResultString = Expression.Substring(1, i - 1);
                    NumChars = ResultString.Length + 2;
                    EquationType = EquationTypes.Equation_ResultTag;
                    bret = true;
                }
            }
            return bret;
        }


        /// <summary>
        /// Given a string expression from an equation, test to see if the
        /// expression represents a numeric and record the type, and value
        /// in double format.
        /// </summary>
        /// <param name="Expression"> The expression to test </param>
        /// <param name="EquationType"> The type of equation </param>
        /// <param name="NumChars"> The number of characters in the element</param>
        /// <param name="Result"> The result double </param>
        /// <returns> True for success </returns>
        private bool GetNumericType(string Expression, out EquationTypes EquationType, out int NumChars, out double Result)
        {
            bool bret = false;
            int i = 0;
            char testc = '0';
            Result = 0;
            NumChars = 0;

            EquationType = EquationTypes.Equation_Illegal;
            bool endFound = false;

            char nds = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];

            //While the first characters are numbers or decimal points
            do
            {
                // Digits, '.' and the culture decimal separator are all accepted. There is no sign
                // or exponent, and a leading '-' is handled as a unary minus. For example, "2.5+3"
                // takes the 3 characters "2.5".
                testc = Expression[i];
                if (testc == nds || testc == '.')
                {
                    i++;
                    continue;
                }
                else if ((testc >= '0') && (testc <= '9'))
                {
                    i++;
                    continue;
                }
                else
                {
                    endFound = true;
                }
            }
            while ((i < Expression.Length) && !endFound);

            if ((i >= Expression.Length) || endFound)
            {
                //object for getting value
                object val;
                if (EqUtils.ConvertStringToDouble(Expression.Substring(0, i), out val, nds))
                {
                    EquationType = EquationTypes.Equation_ResultTag;
                    Result = (double)val;
                    NumChars = i;
                    bret = true;
                }
            }
            return bret;
        }
        #endregion //Element Operations

    }   //end class 
}   //end namespace
