/*
 * Implements functions for an equation evaluator as subclasses of Function_base. Each constructor
 * sets a short name, a display signature and the maximum and minimum argument counts, and
 * sometimes a return type. ExecuteFunction then receives the evaluated arguments as an object
 * array and writes a Result. Many methods branch on the base class's NumberOfParameters, and some
 * reorder or overwrite entries of Value in place, which changes the caller's array. The spectral
 * functions in the second namespace block read from an IDataVector that must be handed over
 * through SetDataVector before evaluation. In those functions, -1 marks an optional x position
 * that was not given.
 */
using System;
using System.Threading;

using NorleriaUtilities;
using NorleriaDefines;
using DataVectorInterfaces;
using DataVectorOperations;
using EquationParser.Properties;

namespace EquationParser
{
	/// <summary>
	/// Returns one of two values depending on whether a value falls inside either of two closed
	/// ranges. The eight-argument form tests the second range against a separate value X2 instead
	/// of X1.
	/// </summary>
	public class Function_if2rng : Function_base
    {
		//------------------------------------------------------------------------------------------
		//	Function_if2rng Constructor  (Inherits from Function_base)
		//------------------------------------------------------------------------------------------
		public Function_if2rng()
        {
			// m_BaseFunctionName is the bare name, and m_FunctionName appends the display
			// signature that lists the eight argument slots in their full-form order.
			m_BaseFunctionName = "If2rng";
			m_FunctionName = m_BaseFunctionName + "(X1,X2,X1lo,X1hi,X2lo,X2hi,Vin,Vout)";
			// Eight arguments at most and seven at least. The seven-argument form has no X2, so
			// every later slot moves down by one, and ExecuteFunction indexes the two forms
			// differently for that reason.
			m_NumParameters = 8;
			m_MinParameters = 7;
        }  // Function_if2rng Constructor	//------------------------------------------------------------------------------------------
		public override bool ExecuteFunction(object [] Value, out object Result)
        {
            double   r;
            double   x;
            object   tmp;

            r = 0;

            // Arguments are unboxed straight to double, so any argument that is not a boxed double
            // throws InvalidCastException here or at a later cast.
            x = (double)(Value[0]);

            // Seven-argument layout: X1 in slot 0, first range in 1..2, second range in 3..4, Vin
            // in 5, Vout in 6.
            if (NumberOfParameters == 7)
            {
                // normal case, standard 2-range expression
                if ((double) (Value[1])>(double) (Value[2]))
                {
                    tmp = Value[1];
                    Value[1] = Value[2];
                    Value[2] = tmp;
                }
                // The same ordering step is applied to the second range, slots 3 and 4.
                if ((double) (Value[3])>(double) (Value[4]))
                {
                    tmp = Value[3];
                    Value[3] = Value[4];
                    Value[4] = tmp;
                }

                // Vout (slot 6) is the default. It is replaced by Vin (slot 5) when X1 lies inside
                // either range, bounds included. Example: X1 = 7 with ranges [5,10] and [20,30]
                // gives Vin, and X1 = 15 gives Vout.
                r =  (double)(Value[6]);
                if (x >= (double) (Value[1]) && x <= (double) (Value[2]))
                    r = (double) (Value[5]);

                else if (x >= (double) (Value[3]) && x <= (double) (Value[4]))
                    r = (double) (Value[5]);
            }
            else
            {
                // 1 condition + second 2-range expression
                double x2;
                // Eight-argument layout: X2 sits in slot 1, pushing the ranges to slots 2..3 and
                // 4..5 and Vin/Vout to slots 6 and 7.
                x2 = (double)(Value[1]);
                // The first range is put in ascending order in place, as in the seven-argument
                // form.
                if ((double) (Value[2])>(double) (Value[3]))
                {
                    tmp = Value[2];
                    Value[2] = Value[3];
                    Value[3] = tmp;
                }
                // The second range is ordered in place. It is tested against X2, not X1.
                if ((double) (Value[4])>(double) (Value[5]))
                {
                    tmp = Value[4];
                    Value[4] = Value[5];
                    Value[5] = tmp;
                }

                // Vout (slot 7) is the default. Vin (slot 6) applies when X1 is in the first range
                // or X2 is in the second. Example: X1 = 0 is outside [5,10], but X2 = 25 is inside
                // [20,30], so the result is Vin.
                r =  (double)(Value[7]);
                if (x >= (double) (Value[2]) && x <= (double) (Value[3]))
                    r = (double) (Value[6]);

                else if (x2 >= (double) (Value[4]) && x2 <= (double) (Value[5]))
                    r = (double) (Value[6]);
            }
            // The chosen value is boxed back as a double.
            Result = r;

			// Every path that gets past the casts returns true. The only failures come from a bad
			// cast, which throws.
			return true;
        }  	// ExecuteFunction
		//------------------------------------------------------------------------------------------
    }  // class Function_if2rng

	//------------------------------------------------------------------------------------------
	public class Function_spcl_napro : Function_base
    {
		//------------------------------------------------------------------------------------------
		//	Function_spcl_napro Constructor  (Inherits from Function_base)
		//------------------------------------------------------------------------------------------
		public Function_spcl_napro()
			: base()
        {
			// Takes 8 to 12 arguments, named in the display signature as A1, Hgt1, Hgt2, Comp, A2,
			// B1, B2, C1, C2, H1LimLow, H1LimHigh, Option. The labels below use these names for
			// slots 0 to 11.
			m_BaseFunctionName = "spcl_napro";
			m_FunctionName = m_BaseFunctionName + "(A1,Hgt1,Hgt2,Comp,A2,B1,B2,C1,C2,H1LimLow,H1LimHigh,Option)";
			m_NumParameters = 12;
			m_MinParameters = 8;
        }  // Function_spcl_napro Constructor	//------------------------------------------------------------------------------------------
		public override bool ExecuteFunction(object [] Value, out object Result)
        {
            // With exactly eight arguments Hgt2 is absent. Slots 2..10 shift up by one and slot 2
            // becomes 0, so the rest of the method can use one twelve-slot layout. This writes up
            // to index 11, so the array must hold at least twelve elements.
            if (NumberOfParameters == 8)
            {
                Value[11] = Value[10];
                Value[10] = Value[9];
                Value[9] = Value[8];
                Value[8] = Value[7];
                Value[7] = Value[6];
                Value[6] = Value[5];
                Value[5] = Value[4];
                Value[4] = Value[3];
                Value[3] = Value[2];
                // The stored 0 is read only by the auto-detect step, which needs twelve arguments,
                // so this shifted form never reaches that read.
                Value[2] = 0;

            }
            // The height limits default to 0 and 0. Equal limits are treated below as "no height
            // limit". They are read only with twelve or more arguments and are put in ascending
            // order.
            double H1LimLow = 0;
            double H1LimHigh = 0;
            if (NumberOfParameters >= 12)
            {
                    H1LimLow = (double) (Value[9]);
                    H1LimHigh = (double) (Value[10]);
                    if (H1LimLow > H1LimHigh)
                    {
                        double tmp = H1LimLow;
                        H1LimLow = H1LimHigh;
                        H1LimHigh = tmp;
                    }
            }


            bool fAutoDetect = false;
            // Auto-detect needs the Option argument (slot 11) to equal exactly 1. Any other value,
            // or fewer than twelve arguments, leaves it off.
            if (NumberOfParameters == 12)
            {
                if ((double)(Value[11]) == 1)
                {
                    fAutoDetect = true;
                }
            }
            if (fAutoDetect)
            {
                // When A1 is zero, it is replaced by Hgt1 minus whichever of B1 and C1 are
                // positive. The new value is kept only if at least one of them was positive and
                // the remainder is above zero. Example: A1 = 0, Hgt1 = 50, B1 = 10, C1 = 0 sets A1
                // to 40 in the caller's array.
                if ((double)(Value[0]) == 0)
                    {
                        // See if applying factors has benefit of zeroing
                        bool fEnable = false;
                        double tmp = (double)(Value[1]);
                        if ((double)(Value[5]) > 0) { fEnable = true; tmp -= (double)(Value[5]); }
                        if ((double)(Value[7]) > 0) { fEnable = true; tmp -= (double)(Value[7]); }

                        // Storing a double keeps the later (double) casts on slot 0 valid.
                        if ((fEnable) && (tmp > 0))
                             Value[0] = tmp;
                    }
                    // The same substitution is made for A2 (slot 4), using Hgt2, B2 and C2.
                    // Example: Hgt2 = 30, B2 = 5, C2 = 5 gives A2 = 20.
                    if ((double)(Value[4]) == 0)
                    {
                        // See if applying factors has benefit of zeroing
                        bool fEnable = false;
                        double tmp = (double)(Value[2]);
                        if ((double)(Value[6]) > 0) { fEnable = true; tmp -= (double)(Value[6]); }
                        if ((double)(Value[8]) > 0) { fEnable = true; tmp -= (double)(Value[8]); }

                        if ((fEnable) && (tmp > 0))
                             Value[4] = tmp;
                    }
            }

            double r = 0;

            // Key is a sum of flags: 20 for the A1 percentage test, 10 when A1 is positive, and 2
            // each for the B pair and the C pair when both members of that pair are positive.
            // Possible values are 0, 2, 4, 10, 12, 14, 20, 22, 24, 30, 32 and 34, and the range
            // tests below pick cases from these.
            int Key = 0;

            // Expresses A1 as a percentage of Hgt1. Example: A1 = 40 and Hgt1 = 50 give 80, which
            // adds 20 only if 0.01 <= 80 <= Comp. If Hgt1 is 0 the double division gives Infinity
            // or NaN, and the test fails unless Comp is positive infinity.
            double newA1Factor = 100*(double)(Value[0])/(double)(Value[1]);
            if (newA1Factor >= 0.01 && newA1Factor <= (double)(Value[3]))
                Key = Key + 20;


            // Weights 9 for A1 and 1 for A2 make z > 8 true exactly when A1 is positive. A
            // positive A2 alone gives z = 1 and never adds 10.
            int z = 0;
            if ((double)(Value[0]) > 0)
                z = z + 9;
            if ((double)(Value[4]) > 0)
                z = z +1;

            if (z > 8)
                Key = Key + 10;

            // B1 and B2 must both be positive to add 2. One alone leaves z at 1.
            z = 0;
            if ((double)(Value[5]) > 0)
                z = z + 1;
            if ((double)(Value[6]) > 0)
                z = z + 1;
            if (z > 1)
                Key = Key + 2;

            // The C pair is scored the same way, adding another 2 only when C1 and C2 are both
            // positive.
            z = 0;
            if ((double)(Value[7]) > 0)
                z = z + 1;
            if ((double)(Value[8]) > 0)
                z = z + 1;
            if (z > 1)
                Key = Key + 2;

            // Key 2 or 4 means neither A1 test passed and at least one full pair is present. The
            // result is 1 when the limits are equal or Hgt1 is at most the upper limit, and the
            // lower limit is not consulted on this path.
            if (Key > 1 && Key < 5)
            {
                // One individually filtered peak only
                if (H1LimLow == H1LimHigh)
                    r = 1;
                else if ((double)(Value[1]) <= H1LimHigh)
                    r = 1;
            }
            else if (Key > 31 && Key < 100)
            {
                // Two individually filtered peaks
                if (H1LimLow == H1LimHigh)
                    r = 1;
                // Key 32 or 34 means both A1 tests passed and at least one full pair is present.
                // Equal limits already set 1 above. Otherwise Hgt1 must lie inside the inclusive
                // limits. Example: limits 10..100 with Hgt1 = 50 gives 1. Every other Key leaves
                // the result at 0.
                if ((double)(Value[1]) >= H1LimLow && (double)(Value[1]) <= H1LimHigh)
                    r = 1;
            }

            // The result is always 0 or 1, boxed as a double.
            Result = r;

			return true;
        }  	// ExecuteFunction
		//------------------------------------------------------------------------------------------
    }  // class Function_spcl_napro

	//------------------------------------------------------------------------------------------
	public class Function_spcl_guan : Function_base
    {
		//------------------------------------------------------------------------------------------
		//	Function_spcl_guan Constructor  (Inherits from Function_base)
		//------------------------------------------------------------------------------------------
		public Function_spcl_guan()
			: base()
        {
			// The signature labels slots 0..9, with Ht1 in slot 7 and its limits in slots 8 and 9.
			// The remaining slots are the A1 value and three pairs of factors, in slots 1..2, 3..4
			// and 5..6.
			m_BaseFunctionName = "spcl_guan";
			m_FunctionName = m_BaseFunctionName + "(A1,B1,B2,C1,C2,D1.D2,Ht1,Ht1Low,Ht1High)";
			// Takes 7 to 10 arguments. The height test is active only with all ten.
			m_NumParameters = 10;
			m_MinParameters = 7;
        }  // Function_spcl_guan Constructor	//------------------------------------------------------------------------------------------
		public override bool ExecuteFunction(object [] Value, out object Result)
        {
            double r = 0;

            double H1LimLow = 0;
            double H1LimHigh = 0;
            double H1Val = 0;
            // With fewer than ten arguments, the height value and both limits stay 0. The
            // equal-limit check below then passes the height test without looking at any height.
            if (NumberOfParameters == 10)
            {
                H1Val = (double) (Value[7]);
                H1LimLow = (double) (Value[8]);
                H1LimHigh = (double) (Value[9]);
                // Reversed limits are swapped locally. Unlike Function_if2rng, this does not touch
                // the Value array.
                if (H1LimLow > H1LimHigh)
                {
                    double tmp = H1LimLow;
                    H1LimLow = H1LimHigh;
                    H1LimHigh = tmp;
                }
            }
            // 1st pair of factors
            int count=0;
            // count is the number of positive values in the first pair, slots 1 and 2.
            if ((double)(Value[1]) > 0)
                count = count + 1;
            if ((double)(Value[2]) > 0)
                count = count + 1;

            // count2 is the number of positive values in the second pair, slots 3 and 4.
            int count2 = 0;
            // 2nd pair of factors
            if ((double)(Value[3]) > 0)
                count2 = count2 + 1;
            // After the test that follows, count2 stays 2 only when both slots 3 and 4 are
            // positive and neither slot 1 nor slot 2 is. In every other case it is reset to 0, so
            // the first pair matters only through this step.
            if ((double)(Value[4]) > 0)
                count2 = count2 + 1;
            
            // Disable this pair if the 1st pair has no counts
            if (count == 0 && count2 == 2)
                count2 = 2;
            else
                count2 = 0;

            // 3rd pair of factors
            count = 0;
            // count is reused for the third pair, slots 5 and 6. The first pair's count is not
            // needed once count2 is settled.
            if ((double)(Value[5]) > 0)
                count = count + 1;
            if ((double)(Value[6]) > 0)
                count = count + 1;

            //  A1
            int count3 = 0;
            // count3 is 2 when A1 is positive and 0 otherwise. No other value is possible.
            if ((double)(Value[0]) > 0)
                count3 = 2;


            // A result of 1 needs a positive A1, no positive value in slots 5 or 6, and count2
            // equal to 0, and then the height test. Example: A1 = 5, slots 1..6 all 0, Ht1 = 20
            // with limits 10..30 gives 1. With Ht1 = 40 it gives 0.
            if (count3 == 2 && count == 0 && count2 == 0)
            {
                // One peak use of this spclConfig
                if (H1LimLow == H1LimHigh)
                    r = 1;
                else if (H1Val >= H1LimLow && H1Val <= H1LimHigh)
                    r = 1;
            }

            // The result is 0 or 1, boxed as a double.
            Result = r;

			return true;
        }  	// ExecuteFunction
		//------------------------------------------------------------------------------------------
    }  // class Function_spcl_guan

	//------------------------------------------------------------------------------------------
	public class Function_findtextindex : Function_base
    {
        //------------------------------------------------------------------------------------------
        //	Function_findtextindex Constructor  (Inherits from Function_base)
        //------------------------------------------------------------------------------------------
        public Function_findtextindex()
        {
            // Takes exactly two arguments, the text and the string to find. The display signature
            // comes from the resource table.
            m_BaseFunctionName = "FindTextIndex";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleFindIndex;
            m_NumParameters = 2;
        }  // Function_findtextindex Constructor
        //------------------------------------------------------------------------------------------
        public override bool ExecuteFunction(object[] Value, out object Result)
        {
            // Result starts as -1. That value is returned for a null array, fewer than two
            // elements, a parameter count other than two, or either argument not being a string.
            // Every path returns true.
            double r = -1;
            Result = r;

            if (Value == null)
                return true;

            if (Value.GetLength(0) < 2)
                return true;

            if (NumberOfParameters != 2)
                return true;

            // The as-casts yield null for non-string arguments, such as a number, so those cases
            // fall through to -1 instead of throwing.
            var text = Value[0] as string;
            var search = Value[1] as string;
            // The zero-based position is returned as a double. Example: searching "abcde" for "cd"
            // gives 2, and a search string with no match gives -1.
            if (search != null && text != null)
            {
                // The second argument is searched for inside the first. The string overload of
                // IndexOf uses a culture-sensitive comparison.
                r = text.IndexOf(search);
            }
            // Re-assigned because r may have changed after the initial Result was set.
            Result = r;

            return true;
        }  // ExecuteFunction

        //------------------------------------------------------------------------------------------
    }	// class Function_findtextindex

	//------------------------------------------------------------------------------------------
	public class Function_substring : Function_base
    {
        //------------------------------------------------------------------------------------------
        //	Function_substring Constructor  (Inherits from Function_base)
        //------------------------------------------------------------------------------------------
        public Function_substring()
        {
            // ExtractText takes exactly three arguments (text, start, count) and declares a string
            // return type.
            m_BaseFunctionName = "ExtractText";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleSubString;
            m_NumParameters = 3;
            m_ReturnType = typeof(string);
        }  // Function_substring Constructor
        //------------------------------------------------------------------------------------------
        public override bool ExecuteFunction(object[] Value, out object Result)
        {
            // An empty string is the result for every rejected input, and the method still returns
            // true.
            string r = "";
            Result = r;
            if (Value == null)
                return true;

            if (Value.GetLength(0) < 3)
                return true;

            if (NumberOfParameters != 3)
                return true;

            var text = Value[0] as string;
            // The casts truncate toward zero, so 2.9 becomes 2 and -0.5 becomes 0.
            var start = (int)(double)(Value[1]);
            var count = (int)(double)(Value[2]);
            // Non-double arguments throw at the casts above.
            if (text != null && start < text.Length
                && start >= 0 && count >= 0 && start + count <= text.Length)
            {
                // The guard keeps Substring within bounds. Example: "abcdef" with start 2 and
                // count 3 gives "cde". A start equal to the length, or a span running past the
                // end, leaves the empty result.
                r =  text.Substring(start, count);
            }
            Result = r;

            return true;
        }  // ExecuteFunction
        //------------------------------------------------------------------------------------------
    }  // class Function_substring

	//------------------------------------------------------------------------------------------
	public class Function_textlength : Function_base
    {
        //------------------------------------------------------------------------------------------
        //	Function_textlength Constructor  (Inherits from Function_base)
        //------------------------------------------------------------------------------------------
        public Function_textlength()
        {
            // TextLength takes one argument and returns a number.
            m_BaseFunctionName = "TextLength";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleString;
            m_NumParameters = 1;
        }  // Function_textlength Constructor
        //------------------------------------------------------------------------------------------
        public override bool ExecuteFunction(object[] Value, out object Result)
        {
            // The result is 0 for a null array, no elements, a parameter count other than one, or
            // a non-string argument.
            double r = 0;
            Result = r;

            if (Value == null)
                return true;

            if (Value.GetLength(0) <= 0)
                return true;

            if (NumberOfParameters != 1)
                return true;

            var s = Value[0] as string;
            if (s != null)
            {
                // The length counts UTF-16 code units, returned as a double. Example: "abc" gives
                // 3.
                r = s.Length;
            }
            Result = r;

            return true;
        }  	// ExecuteFunction
        //------------------------------------------------------------------------------------------
    }  // class Function_textlength

	//------------------------------------------------------------------------------------------
	public class Function_lowercase : Function_base
    {
        //------------------------------------------------------------------------------------------
        //	Function_lowercase Constructor  (Inherits from Function_base)
        //------------------------------------------------------------------------------------------
        public Function_lowercase()
        {
            // Lowercase takes one argument and declares a string return type.
            m_BaseFunctionName = "Lowercase";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleString;
            m_NumParameters = 1;
            m_ReturnType = typeof(string);
        }  // Function_lowercase Constructor
        //------------------------------------------------------------------------------------------
        public override bool ExecuteFunction(object[] Value, out object Result)
        {
            // Anything other than a single string argument gives an empty string.
            string r = "";
            Result = r;

            if (Value == null)
                return true;

            if (Value.GetLength(0) <= 0)
                return true;

            if (NumberOfParameters != 1)
                return true;

            var s = Value[0] as string;
            if (s != null)
            {
                // The parameterless ToLower uses the current culture's casing rules.
                r = s.ToLower();
            }
            Result = r;

            return true;
        }  	// ExecuteFunction
        //------------------------------------------------------------------------------------------
    }  // class Function_lowercase

	//------------------------------------------------------------------------------------------
	public class Function_uppercase : Function_base
    {
        //------------------------------------------------------------------------------------------
        //	Function_uppercase Constructor  (Inherits from Function_base)
        //------------------------------------------------------------------------------------------
        public Function_uppercase()
        {
            // Uppercase mirrors Lowercase, with the same checks and results.
            m_BaseFunctionName = "Uppercase";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleString;
            m_NumParameters = 1;
            m_ReturnType = typeof(string);
        }  // Function_uppercase Constructor
        //------------------------------------------------------------------------------------------
        public override bool ExecuteFunction(object[] Value, out object Result)
        {
            // Anything other than a single string argument gives an empty string.
            string r = "";
            Result = r;

            if (Value == null)
                return true;

            if (Value.GetLength(0) <= 0)
                return true;

            if (NumberOfParameters != 1)
                return true;

            var s = Value[0] as string;
            if (s != null)
            {
                // The parameterless ToUpper uses the current culture's casing rules.
                r = s.ToUpper();
            }
            Result = r;

            return true;
        }  	// ExecuteFunction
        //------------------------------------------------------------------------------------------
    }  // class Function_uppercase

	//------------------------------------------------------------------------------------------
	public class Function_passfail : Function_base
    {
        //------------------------------------------------------------------------------------------
        //	Function_passfail Constructor  (Inherits from Function_base)
        //------------------------------------------------------------------------------------------
        public Function_passfail()
        {
            // PassFail takes one boolean expression and returns text.
            m_BaseFunctionName = "PassFail";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleExpression;
            m_NumParameters = 1;
            m_ReturnType = typeof(string);
        }  // Function_passfail Constructor
        //------------------------------------------------------------------------------------------
        public override bool ExecuteFunction(object[] Value, out object Result)
        {
            // Only a boolean first argument is mapped. Any other type, a null array or an empty
            // array yields an empty string. The parameter count is not checked here.
            string s = "";

            Result = s;

            if (Value == null)
                return true;

            if (Value.GetLength(0) <= 0)
                return true;

            if (Value[0] is bool)
            {
                // true maps to the localized Pass string and false to the localized Fail string
                // from the resources.
                if ((bool)(Value[0]))
                    s = Resources.IDS_Pass;
                else
                    s = Resources.IDS_Fail;
            }
            Result = s;

            return true;
        }  	// ExecuteFunction
        //------------------------------------------------------------------------------------------
    }  // class Function_passfail

	//----------------------------------------------------------------------------------------
	public class Function_DirAndFile : Function_base
    {
		//------------------------------------------------------------------------------------------
		//	Function_DirAndFile Constructor  (Inherits from Function_base)
		//------------------------------------------------------------------------------------------
		public Function_DirAndFile()
        {
			// DirAndFile takes one path string and is hidden from the editor.
			m_BaseFunctionName = "DirAndFile";
			m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleString;
			m_NumParameters = 1;
            m_ReturnType = typeof(string);
            this.m_DisplayInEditor = false; // do not really need to expose to user
        }  // Function_DirAndFile Constructor
		//------------------------------------------------------------------------------------------
		public override bool ExecuteFunction(object [] Value, out object Result)
        {
            // Replaces the last directory separator with a comma

            string filepath = Value[0] as string;
            // A null, non-string or empty argument yields an empty result and false. This is one
            // of the few functions here that reports failure.
            Result = "";
            if (filepath == null || filepath.Length == 0)
            {
                return false;
            }
                

            // Find directory
            int index = filepath.LastIndexOf('\\');
            // Only a backslash past the first character is replaced. Example: "C:\data\run1.spc"
            // gives "C:\data,run1.spc". A path with no backslash, or only one at position 0, still
            // returns true with an empty result.
            if (index > 0)
            {
                Result = filepath.Substring(0, index) + "," + filepath.Substring(index + 1);
            }
			return true;
        }  	// ExecuteFunction
		//------------------------------------------------------------------------------------------
    }  // class Function_DirAndFile

	//------------------------------------------------------------------------------------------
	public class Function_tostring : Function_base
    {
        //------------------------------------------------------------------------------------------
        //	Function_tostring Constructor  (Inherits from Function_base)
        //------------------------------------------------------------------------------------------
        public Function_tostring()
        {
            // ToString takes one argument, is hidden from the editor, and returns text.
            m_BaseFunctionName = "ToString";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleNumber;
            m_NumParameters = 1;
            this.m_DisplayInEditor = false; // do not really need to expose to user
            m_ReturnType = typeof(string);
        }  // Function_tostring Constructor
        //------------------------------------------------------------------------------------------
        public override bool ExecuteFunction(object[] Value, out object Result)
        {
            // The boxed value's own ToString is used, so a double is formatted with the current
            // culture. A null argument throws NullReferenceException.
            Result = Value[0].ToString ();

            return true;
        }  	// ExecuteFunction
        //------------------------------------------------------------------------------------------
    }  // class Function_tostring

	//------------------------------------------------------------------------------------------
	public class Function_totext : Function_base
    {
        //------------------------------------------------------------------------------------------
        //	Function_totext Constructor  (Inherits from Function_base)
        //------------------------------------------------------------------------------------------
        public Function_totext()
        {
            // ToText takes a value and an optional number of decimal places.
            m_BaseFunctionName = "ToText";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleToText;
            m_NumParameters = 2;
            m_MinParameters = 1;
            m_ReturnType = typeof(string);
        }  // Function_totext Constructor
        //------------------------------------------------------------------------------------------
        public override bool ExecuteFunction(object[] Value, out object Result)
        {
            // valueType selects the branch below. A null first argument throws here.
            var valueType = Value[0].GetType();
            // Only the first character of the current culture's decimal separator is passed to the
            // string converter.
            var decimalChar = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            // decimals stays -1 with one argument. With two, it is the second argument truncated
            // toward zero, so 2.7 gives 2.
            int decimals = -1;
            if (NumberOfParameters == 2)
                decimals = (int)Math.Truncate((double)(Value[1]));

            // Decimal places handling
            if (valueType == typeof(DateTime))
            {
                // DateTime values are formatted by EqUtils, and any decimals argument is ignored.
                Result = EqUtils.ConvertDateTimeToString(Value[0]);
            }
            else if (valueType == typeof(string))
            {
				// handle String type. convert to double if it looks like a double
				if (EqUtils.ConvertStringToDouble(Value[0], out Result, decimalChar[0]))
				{
					// ok Result contains double 
					// convert back to String
					double val = (double)Result;

					// If the string converts, the number is re-formatted. With two arguments it
					// uses fixed-point with the requested places, so "3.14159" with 2 gives
					// "3.14". Otherwise it uses its default text. A string that does not convert
					// is returned unchanged.
					if (NumberOfParameters == 2 && Result is double)
						Result = val.ToString("F" + decimals.ToString());
					else
						Result = Result.ToString();  // simple number
				}
				else
					Result = Value[0].ToString();
			}
            else if (NumberOfParameters == 2 && valueType == typeof(double))
            {
                // A double with two arguments uses fixed-point format. Example: 1.2345 with 2
                // decimals gives "1.23", using the current culture's separator. Other types, and a
                // double given without a decimals argument, use their default ToString.
                double val = (double)Value[0];
                Result = val.ToString("F" + decimals.ToString());
            }
            else
                Result = Value[0].ToString();

            // Returns true on every path that does not throw.
            return true;
        }  	// ExecuteFunction
        //------------------------------------------------------------------------------------------
    }  // class Function_totext

	//------------------------------------------------------------------------------------------
	public class Function_GetLine : Function_base
    {
        //------------------------------------------------------------------------------------------
        //	Function_GetLine Constructor  (Inherits from Function_base)
        //------------------------------------------------------------------------------------------
        public Function_GetLine()
        {
            // Getline takes the text and a one-based line number, and returns a string.
            m_BaseFunctionName = "Getline";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleGetLine;
            m_NumParameters = 2;
            m_ReturnType = typeof(string);
        }  // Function_GetLine Constructor
        //------------------------------------------------------------------------------------------
        public override bool ExecuteFunction(object[] Value, out object Result)
        {
            // text is null for a non-string argument. The line number is truncated toward zero,
            // and a non-double argument throws at this cast.
            var text = Value[0] as string;
            var itemIndex = (int)(double)(Value[1]);
            int pos = 0;
            int posTemp = 0;

            // Null, empty or non-string text gives an empty result and false.
            if (string.IsNullOrEmpty(text))
            {
                Result = "";
                return false;

            }

            // Runs itemIndex - 1 times, and each pass drops everything up to and including the
            // first line break. Once no break remains, later passes leave the text as is, so an
            // index past the end returns the last line. An index of 1 or less returns the first
            // line.
            for (int i = 1; i < itemIndex; i++)
            {
                posTemp = text.IndexOf("\r");
                pos = text.IndexOf("\n");
				// A "\r\n" pair is cut as one break; otherwise the earliest break is used.
				if (posTemp >= 0 && pos >= 0)
				{
					// Example: in "ab\r\ncd", \r is at 2 and \n at 3, so the cut falls after 3 and
					// "cd" remains.
					if (pos == posTemp + 1)
						posTemp = pos;
					else
						posTemp = Math.Min(posTemp, pos);
				}
				else if (pos >= 0)
					posTemp = pos;

				// A lone \r with no \n anywhere keeps its own position, so \r-only text is split
				// too.
				if (posTemp >= 0)
                    text = text.Substring(posTemp + 1, text.Length - posTemp - 1);
            }
            // Ends the selected line at its first \r or \n, whichever comes first, so the result
            // contains no break. Example: "cd\r\nef" gives "cd".
            if (text.Length > 0)
            {
                posTemp = text.IndexOf("\r");
                pos = text.IndexOf("\n");
                if (posTemp >= 0 && pos >= 0)
                    posTemp = Math.Min (posTemp, pos);
                else if (pos >= 0)
                    posTemp = pos;

                if (posTemp >= 0)
                    text = text.Substring(0, posTemp);
            }

            Result = text;

            return true;
        }  	// ExecuteFunction
        //------------------------------------------------------------------------------------------
    }  // class Function_GetLine

	//------------------------------------------------------------------------------------------
	public class Function_GetItem : Function_base
    {
        //------------------------------------------------------------------------------------------
        //	Function_GetItem Constructor  (Inherits from Function_base)
        //------------------------------------------------------------------------------------------
        public Function_GetItem()
        {
            // Getitem takes delimited text and a one-based field number, and returns a string.
            m_BaseFunctionName = "Getitem";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleGetItem;
            m_NumParameters = 2;
            m_ReturnType = typeof(string);
        }  // Function_GetItem Constructor
        //------------------------------------------------------------------------------------------
        public override bool ExecuteFunction(object[] Value, out object Result)
        {
            // The field number is truncated toward zero, and a non-double second argument throws
            // at its cast.
            var text = Value[0] as string;
            var itemIndex = (int)(double)(Value[1]);
            int pos = 0;

            if (string.IsNullOrEmpty (text) )
            {
                // A plain number with index 1 is treated as a single-field line. Example:
                // Getitem(42, 1) gives "42". Any other non-string or empty text gives an empty
                // result and false.
                if (itemIndex == 1 && Value[0] is double)
                {
                    Result = Value[0].ToString();
                    return true;
                }
                Result = "";
                return false;
                
            }

            // The delimiter is a tab if the text contains any tab, otherwise a comma. It is chosen
            // once for the whole string.
            string delimiter = "\t";
            pos = text.IndexOf(delimiter);
            if (pos < 0)
                delimiter = ",";
            // Drops itemIndex - 1 leading fields. When no delimiter remains the text is kept, so
            // an index past the end returns the last field.
            for (int i = 1; i < itemIndex; i++)
            {
                pos = text.IndexOf(delimiter);
                if (pos >= 0)
                    text = text.Substring(pos + 1, text.Length - pos - 1);
            }
            if (text.Length > 0)
            {
                // Cuts the remaining text at its next delimiter so that only the selected field is
                // left.
                pos = text.IndexOf(delimiter);
                if (pos >= 0)
                    text = text.Substring(0, pos);
            }
            if (text.Length > 0)
            {
                // Surrounding whitespace is trimmed. Example: "a, b ,c" with index 2 leaves " b "
                // and then "b".
                text = text.TrimStart();
                text = text.TrimEnd();
            }

            Result = text;

            return true;
        }  	// ExecuteFunction
        //------------------------------------------------------------------------------------------
    }  // class Function_GetItem

	//------------------------------------------------------------------------------------------
	public class Function_Tab : Function_base
    {
        //------------------------------------------------------------------------------------------
        //	Function_Tab Constructor  (Inherits from Function_base)
        //------------------------------------------------------------------------------------------
        public Function_Tab()
        {
            // Takes no arguments and always returns a single tab character.
            m_BaseFunctionName = "Tab";
            m_FunctionName = "Tab";
            m_NumParameters = 0;
            m_ReturnType = typeof(string);
        }  // Function_Tab Constructor
        //------------------------------------------------------------------------------------------
        public override bool ExecuteFunction(object[] Value, out object Result)
        {
            Result = "\t" ; 
    
            return true;
        }  	// ExecuteFunction
        //------------------------------------------------------------------------------------------
    }  // class Function_Tab


	//------------------------------------------------------------------------------------------
	public class Function_Quote : Function_base
    {
        //------------------------------------------------------------------------------------------
        //	Function_Quote Constructor  (Inherits from Function_base)
        //------------------------------------------------------------------------------------------
        public Function_Quote()
        {
            // Takes no arguments and always returns one double-quote character.
            m_BaseFunctionName = "Quote";
            m_FunctionName = "Quote";
            m_NumParameters = 0;
            m_ReturnType = typeof(string);
        }  // Function_Quote Constructor
        //------------------------------------------------------------------------------------------
        public override bool ExecuteFunction(object[] Value, out object Result)
        {
            Result = "\"" ; 
    
            return true;
        }  	// ExecuteFunction
        //------------------------------------------------------------------------------------------
    }  // class Function_Quote


	//------------------------------------------------------------------------------------------
	public class Function_Return : Function_base
    {
        //------------------------------------------------------------------------------------------
        //	Function_Return Constructor  (Inherits from Function_base)
        //------------------------------------------------------------------------------------------
        public Function_Return()
        {
            // Takes no arguments and returns a carriage return plus line feed. Getline treats this
            // pair as a single break.
            m_BaseFunctionName = "Return";
            m_FunctionName = "Return";
            m_NumParameters = 0;
            m_ReturnType = typeof(string);
        }  // Function_Return Constructor
        //------------------------------------------------------------------------------------------
        public override bool ExecuteFunction(object[] Value, out object Result)
        {
            Result = "\r\n" ; 
    
            return true;
        }  	// ExecuteFunction
        //------------------------------------------------------------------------------------------
    }  // class Function_Return

	//------------------------------------------------------------------------------------------
	public class Function_tonumber : Function_base
    {
        //------------------------------------------------------------------------------------------
        //	Function_tonumber Constructor  (Inherits from Function_base)
        //------------------------------------------------------------------------------------------
        public Function_tonumber()
        {
            // ToNumber takes one argument and returns the number converted from it.
            m_BaseFunctionName = "ToNumber";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleString;
            m_NumParameters = 1;
        }  // Function_tonumber Constructor
        //------------------------------------------------------------------------------------------
        public override bool ExecuteFunction(object[] Value, out object Result)
        {
            // The result is 0 for a null array, no elements, a parameter count other than one, or
            // an argument that does not convert.
            double r = 0;
            Result = r;

            if (Value == null)
                return true;

            if (Value.GetLength(0) <= 0)
                return true;

            if (NumberOfParameters != 1)
                return true;

            object numberValue;
            var decimalChar = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            // The conversion uses the first character of the current culture's decimal separator,
            // the same rule ToText applies.
            bool isValidNumber = EqUtils.ConvertStringToDouble(Value[0], out numberValue, decimalChar[0]);

            if (isValidNumber)
            {
                // The converted object replaces the default only when the conversion reports
                // success.
                Result = numberValue;
            }
            return true;
        }  	// ExecuteFunction
        //------------------------------------------------------------------------------------------
    }  // class Function_tonumber

}  // namespace EquationParser

namespace EquationParser
{
	//------------------------------------------------------------------------------------------
    public class Function_Absorbance : Function_base, ISupportDataVector
    {
        /// <summary>
        /// The spectrum this function samples. It is set through SetDataVector, and while it is
        /// null every lookup is skipped and the result is 0.
        /// </summary>
        IDataVector m_DataVector = null;
        //------------------------------------------------------------------------------------------
		//	Function_Absorbance Constructor  (Inherits from Function_base)
		//------------------------------------------------------------------------------------------
        public Function_Absorbance()
        {
			// A takes 1 to 3 arguments (a position, an optional base position and an optional
			// second baseline position) and is hidden from the editor.
			m_BaseFunctionName = "A";
			m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleIntensity;
			m_NumParameters = 3;
			m_MinParameters = 1;
			m_ArgumentsAreXAxisUnits = true;
            m_DisplayInEditor = false;

        }  // Function_Absorbance Constructor
		//------------------------------------------------------------------------------------------
        public override bool ExecuteFunction(object [] Value, out object Result)
        {
            // Optional positions default to -1, so a real x position of exactly -1 behaves as if
            // it had not been given.
            double xValue = (double)Value[0];
            double xBase = -1;
            if (NumberOfParameters >= 2)
                xBase = (double)(Value[1]);
            double xValue2 = -1;
            if (NumberOfParameters >= 3)
                xValue2 = (double)(Value[2]);
            double IValue = 0;
            double IBase = 0;
            double IValue2 = 0;

            // Without a data vector, every sample stays 0 and the result is 0 in all three forms.
            if (m_DataVector != null)
            {
                AxisTypes yAxisType = VectorTools.YAxisType(m_DataVector);
                // ExtractElement writes the vector's value at each requested x position through
                // its ref argument. Optional positions are looked up only when they were supplied.
                VectorTools.ExtractElement(m_DataVector, xValue, ref IValue);
                if (NumberOfParameters >= 2)
                   VectorTools.ExtractElement(m_DataVector, xBase, ref IBase);
                if (NumberOfParameters >= 3)
                   VectorTools.ExtractElement(m_DataVector, xValue2, ref IValue2);

                // For the ThousandsPerCm and Percent y-axis types, samples are converted with A =
                // 2 - log10(y). Example: y = 10 gives 1 and y = 100 gives 0. A sample of 0 gives
                // +Infinity and a negative one gives NaN.
                if (yAxisType == AxisTypes.ThousandsPerCm || yAxisType == AxisTypes.Percent)
                {
                    //  % Transmittance -> Absorbance
                    //  log10 Absorbance = 2 - log10 % Transmittance
                    IValue = 2 - Math.Log10(IValue);
                    if (xBase != -1)
                        IBase = 2 - Math.Log10(IBase);
                    if (xValue2 != -1)
                        IValue2 = 2 - Math.Log10(IValue2);

                }
                else if (yAxisType == AxisTypes.TwentyLog10Right || yAxisType == AxisTypes.TwentyLog10Left)
                {
                    //  % Transmittance -> Absorbance
                    //  log10 Absorbance = - log10 % Transmittance
                    IValue = -Math.Log10(IValue);
                    // For the two TwentyLog10 axis types the conversion is A = -log10(y), so y =
                    // 0.1 gives 1. Any other axis type leaves the samples as read.
                    if (xBase != -1)
                       IBase = -Math.Log10(IBase);
                    if (xValue2 != -1)
                       IValue2 = -Math.Log10(IValue2);
                }

               
            }
            if (xBase == -1)
                Result = IValue;
            else if (xValue2 == -1)
                Result = IValue - IBase;
            else
            {
                // Interpolate line between values
                double linevalue = IBase;
                // Equal baseline x positions would divide by zero, so the line then stays flat at
                // IBase.
                if (xBase != xValue2)
                    linevalue = linevalue + (xValue - xBase)/(xValue2-xBase)*(IValue2-IBase);
                Result = IValue-linevalue;
            }

                return true;
        }  // ExecuteFunction
		//------------------------------------------------------------------------------------------
    
        public void SetDataVector(IDataVector data)
        {
            // Only the reference is stored. The vector is read again on each later ExecuteFunction
            // call.
            m_DataVector = data;
        }
    }



	//------------------------------------------------------------------------------------------
    public class Function_AbsorbanceRatio : Function_base, ISupportDataVector
    {
        IDataVector m_DataVector = null;
        //------------------------------------------------------------------------------------------
		//	Function_AbsorbanceRatio Constructor  (Inherits from Function_base)
		//------------------------------------------------------------------------------------------
        public Function_AbsorbanceRatio()
        {
			// AR takes two positions plus an optional base and an optional second baseline
			// position. It is hidden from the editor.
			m_BaseFunctionName = "ar";
			m_FunctionName = "AR(double, double, double, double)";
			m_NumParameters = 4;
			m_MinParameters = 2;
			m_ArgumentsAreXAxisUnits = true;
            m_DisplayInEditor =false;
            
        }  // Function_AbsorbanceRatio Constructor
		//------------------------------------------------------------------------------------------
        public override bool ExecuteFunction(object [] Value, out object Result)
        {
            double xValue1 = (double)Value[0];
            double xValue2 = (double)Value[1];
            double xBase = -1;
            double xValue3 = -1;
            double IValue1 = 0;
            double IValue2 = 0;
            double IBase = 0;
            double IValue3 = 0;

            // The optional positions are read only inside this block. Without a vector they remain
            // -1, both values stay 0, and the ratio falls back to 0.0.
            if (m_DataVector != null)
            {
                AxisTypes yAxisType = VectorTools.YAxisType(m_DataVector);
                VectorTools.ExtractElement(m_DataVector, xValue1, ref IValue1);
                VectorTools.ExtractElement(m_DataVector, xValue2, ref IValue2);
                if (NumberOfParameters >= 3)
                {
                    xBase = (double)(Value[2]);
                    VectorTools.ExtractElement(m_DataVector, xBase, ref IBase);
                }
                if (NumberOfParameters >= 4)
                {
                    xValue3 = (double)(Value[3]);
                    VectorTools.ExtractElement(m_DataVector, xValue3, ref IValue3);
                }

                // Converts all samples with the same rules as Function_Absorbance, chosen by the
                // vector's y-axis type.
                if (yAxisType == AxisTypes.ThousandsPerCm || yAxisType == AxisTypes.Percent)
                {
                    //  % Transmittance -> Absorbance
                    //  log10 Absorbance = 2 - log10 % Transmittance
                    IValue1 = 2 - Math.Log10(IValue1);
                    IValue2 = 2 - Math.Log10(IValue2);
                    if (xBase != -1)
                        IBase = 2 - Math.Log10(IBase);
                    if (xValue3 != -1)
                        IValue3 = 2 - Math.Log10(IValue3);


                }
                else if (yAxisType == AxisTypes.TwentyLog10Right || yAxisType == AxisTypes.TwentyLog10Left)
                {
                    //  % Transmittance -> Absorbance
                    //  log10 Absorbance = - log10 % Transmittance
                    IValue1 = -Math.Log10(IValue1);
                    IValue2 = -Math.Log10(IValue2);
                    if (xBase != -1)
                        IBase = -Math.Log10(IBase);
                    if (xValue3 != -1)
                        IValue3 = -Math.Log10(IValue3);
                }

            }
            // With a base only, both values are reduced by IBase. With a third point, each is
            // reduced by the straight line at its own x. Example: line (100, 0.1) to (300, 0.3),
            // x1 = 200 with 0.6 and x2 = 250 with 0.45, gives 0.4 and 0.2, so the ratio is 2.
            if (xBase != -1)
            {
                if (xValue3 != -1)
                {
                    // Interpolate line between values
                    double linevalue = IBase;
                    if (xBase != xValue3)
                        linevalue = linevalue + (xValue1 - xBase) / (xValue3 - xBase) * (IValue3 - IBase);
                    IValue1 -= linevalue;

                    linevalue = IBase;
                    if (xBase != xValue3)
                        linevalue = linevalue + (xValue2 - xBase) / (xValue3 - xBase) * (IValue3 - IBase);
                    IValue2 -= linevalue;
                }
                else
                {
                    IValue1 -= IBase;
                    IValue2 -= IBase;
                }
            }
            // Now we are ready to determine ratio
            if (IValue2 != 0 && !double.IsNaN (IValue2))
                Result = IValue1 / IValue2;
            else
                Result = 0.0;


            // Reached on every path. A denominator of zero or NaN produced 0.0 above instead of an
            // infinite or NaN ratio.
            return true;
        }  // ExecuteFunction
		//------------------------------------------------------------------------------------------
    
        public void SetDataVector(IDataVector data)
        {
            m_DataVector = data;
        }
    }

	//------------------------------------------------------------------------------------------
    public class Function_Intensity : Function_base, ISupportDataVector
    {
        /// <summary>
        /// The spectrum is set through SetDataVector. While it is null the result stays 0.
        /// </summary>
        IDataVector m_DataVector = null;
        //------------------------------------------------------------------------------------------
		//	Function_Intensity Constructor  (Inherits from Function_base)
		//------------------------------------------------------------------------------------------
        public Function_Intensity()
        {
			// Y takes a position and two optional baseline positions.
			m_BaseFunctionName = "Y";
			m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleIntensity;
			m_NumParameters = 3;
			m_MinParameters = 1;
			m_ArgumentsAreXAxisUnits = true;
        }  // Function_Intensity Constructor
		//------------------------------------------------------------------------------------------
        public override bool ExecuteFunction(object [] Value, out object Result)
        {
            double xValue = (double)Value[0];
            double xBase = -1;
            if (NumberOfParameters >= 2)
                xBase = (double)(Value[1]);
            double xValue2 = -1;
            if (NumberOfParameters >= 3)
                xValue2 = (double)(Value[2]);
            double IValue = 0;

            Result = 0;

            if (m_DataVector != null)
            {
                // Area.InterpHeightCalc receives the position and both baseline positions, with -1
                // for any not given, and returns its value through IValue. No y-axis conversion is
                // applied here.
                Area.InterpHeightCalc(m_DataVector, xValue, xBase, xValue2, ref IValue);
 
                Result = IValue;
            }

                return true;
        }  // ExecuteFunction
		//------------------------------------------------------------------------------------------
    
        public void SetDataVector(IDataVector data)
        {
            m_DataVector = data;
        }
    }

	//------------------------------------------------------------------------------------------
    public class Function_IntensityRatio : Function_base, ISupportDataVector
    {
        IDataVector m_DataVector = null;
        //------------------------------------------------------------------------------------------
		//	Function_IntensityRatio Constructor  (Inherits from Function_base)
		//------------------------------------------------------------------------------------------
        public Function_IntensityRatio()
        {
			// YR takes two positions and two optional baseline positions, and is hidden from the
			// editor.
			m_BaseFunctionName = "yr";
			m_FunctionName = "YR(double, double, double, double)";
			m_NumParameters = 4;
			m_MinParameters = 2;
			m_ArgumentsAreXAxisUnits = true;
            m_DisplayInEditor =false;
            
        }  // Function_IntensityRatio Constructor
		//------------------------------------------------------------------------------------------
        public override bool ExecuteFunction(object [] Value, out object Result)
        {
            double xValue1 = (double)Value[0];
            double xValue2 = -1;
            if (NumberOfParameters >= 2)
                xValue2 = (double)(Value[1]);
            double xBase = -1;
            if (NumberOfParameters >= 3)
                xBase = (double)(Value[2]);
            double xValue3 = -1;
            if (NumberOfParameters >= 4)
                xValue3 = (double)(Value[3]);
            double IValue1 = 0;
            double IValue2 = 0;
            Result = 0;

            // Both values are computed against the same baseline positions. The ratio is formed
            // only when a vector is set and the second position is not -1.
            if (m_DataVector != null)
            {
                if (xValue2 != -1)
                {
                    Area.InterpHeightCalc(m_DataVector, xValue1, xBase, xValue3, ref IValue1);
                    Area.InterpHeightCalc(m_DataVector, xValue2, xBase, xValue3, ref IValue2);

                    // Only a zero denominator is replaced by 0.0. NaN is not checked here, so a
                    // NaN denominator yields NaN.
                    if (IValue2 != 0)
                        Result = IValue1 / IValue2;
                    else
                        Result = 0.0;
                }
            }

            return true;
        }  // ExecuteFunction
		//------------------------------------------------------------------------------------------
    
        public void SetDataVector(IDataVector data)
        {
            m_DataVector = data;
        }
    }

	//------------------------------------------------------------------------------------------
    public class Function_Reflectance : Function_base, ISupportDataVector
    {
        /// <summary>
        /// The spectrum is set through SetDataVector. While it is null the result is 0.
        /// </summary>
        IDataVector m_DataVector = null;
        //------------------------------------------------------------------------------------------
		//	Function_Reflectance Constructor  (Inherits from Function_base)
		//------------------------------------------------------------------------------------------
        public Function_Reflectance()
        {
			// R takes a position and two optional baseline positions, and is hidden from the
			// editor.
			m_BaseFunctionName = "R";
			m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleIntensity;
			m_NumParameters = 3;
			m_MinParameters = 1;
			m_ArgumentsAreXAxisUnits = true;
            m_DisplayInEditor =false;
            
        }  // Function_Reflectance Constructor
		//------------------------------------------------------------------------------------------
        public override bool ExecuteFunction(object [] Value, out object Result)
        {
            double xValue = (double)Value[0];
            double xBase = -1;
            if (NumberOfParameters >= 2)
                xBase = (double)(Value[1]);
            double xValue2 = -1;
            if (NumberOfParameters >= 3)
                xValue2 = (double)(Value[2]);
            double IValue = 0;
            double IBase = 0;
            double IValue2 = 0;
            // myResult receives the converted main sample. IValue itself stays as read, while
            // IBase and IValue2 are converted in place.
            double myResult = 0;


            if (m_DataVector != null)
            {
                AxisTypes yAxisType = VectorTools.YAxisType(m_DataVector);
                VectorTools.ExtractElement(m_DataVector, xValue, ref IValue);
                if (NumberOfParameters >= 2)
                   VectorTools.ExtractElement(m_DataVector, xBase, ref IBase);
                if (NumberOfParameters >= 3)
                   VectorTools.ExtractElement(m_DataVector, xValue2, ref IValue2);

                // For Percent-type axes the value is divided by 100, so 45 becomes 0.45.
                if (yAxisType == AxisTypes.ThousandsPerCm || yAxisType == AxisTypes.Percent)
                {
                    //  Intensity = % Transmittance /100
                    myResult = IValue / 100;
                    if (xBase != -1)
                        IBase /= 100;
                    if (xValue2 != -1)
                        IValue2 /= 100;


                }
                else if (yAxisType == AxisTypes.Absorbance )
                {
                    //  Intensity = Math.Pow (10, -IValue)
                    myResult = Math.Pow(10.0, -IValue);
                    // For an Absorbance axis the value is 10^-A, so A = 1 gives 0.1. Any other
                    // axis type passes the sample through unchanged.
                    if (xBase != -1)
                       IBase = Math.Pow(10.0, -IBase);
                    if (xValue2 != -1)
                       IValue2 = Math.Pow(10.0, -IValue2);
                }
                else
                    myResult = IValue;


            }
            if (xBase != -1)
            {
                if (xValue2 != -1)
                {
                    // Interpolate line between values
                    double linevalue = IBase;
                    if (xBase != xValue2)
                        linevalue = linevalue + (xValue - xBase) / (xValue2 - xBase) * (IValue2 - IBase);
                    myResult -= linevalue;
                }
                else
                    myResult -= IBase;
            }
            Result = myResult;

                return true;
        }  // ExecuteFunction
		//------------------------------------------------------------------------------------------
    
        public void SetDataVector(IDataVector data)
        {
            m_DataVector = data;
        }
    }


	//------------------------------------------------------------------------------------------
    public class Function_Transmittance : Function_base, ISupportDataVector
    {
        /// <summary>
        /// The code below matches Function_Reflectance line for line. Only the names differ.
        /// </summary>
        IDataVector m_DataVector = null;
        //------------------------------------------------------------------------------------------
		//	Function_Transmittance Constructor  (Inherits from Function_base)
		//------------------------------------------------------------------------------------------
        public Function_Transmittance()
        {
			// T takes a position and two optional baseline positions, and is hidden from the
			// editor.
			m_BaseFunctionName = "T";
			m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleIntensity;
			m_NumParameters = 3;
			m_MinParameters = 1;
			m_ArgumentsAreXAxisUnits = true;
            m_DisplayInEditor =false;
            
        }  // Function_Transmittance Constructor
		//------------------------------------------------------------------------------------------
        public override bool ExecuteFunction(object [] Value, out object Result)
        {
            double xValue = (double)Value[0];
            double xBase = -1;
            if (NumberOfParameters >= 2)
                xBase = (double)(Value[1]);
            double xValue2 = -1;
            if (NumberOfParameters >= 3)
                xValue2 = (double)(Value[2]);
            double IValue = 0;
            double IBase = 0;
            double IValue2 = 0;
            double myResult = 0;


            if (m_DataVector != null)
            {
                AxisTypes yAxisType = VectorTools.YAxisType(m_DataVector);
                VectorTools.ExtractElement(m_DataVector, xValue, ref IValue);
                if (NumberOfParameters >= 2)
                   VectorTools.ExtractElement(m_DataVector, xBase, ref IBase);
                if (NumberOfParameters >= 3)
                   VectorTools.ExtractElement(m_DataVector, xValue2, ref IValue2);

                // Percent-type samples are divided by 100, Absorbance samples become 10^-A, and
                // other axis types pass through unchanged.
                if (yAxisType == AxisTypes.ThousandsPerCm || yAxisType == AxisTypes.Percent)
                {
                    // % Transmittance -> 
                    //  Intensity = % Transmittance /100
                    myResult = IValue / 100;
                    if (xBase != -1)
                        IBase /= 100;
                    if (xValue2 != -1)
                        IValue2 /= 100;


                }
                else if (yAxisType == AxisTypes.Absorbance )
                {
                    //  Intensity = Math.Pow (10, -IValue)
                    myResult = Math.Pow(10.0, -IValue);
                    if (xBase != -1)
                       IBase = Math.Pow(10.0, -IBase);
                    if (xValue2 != -1)
                       IValue2 = Math.Pow(10.0, -IValue2);
                }
                else
                    myResult = IValue;

            }
            // Subtracts the base value, or the straight line through both baseline points
            // evaluated at x, from the converted sample.
            if (xBase != -1)
            {
                if (xValue2 != -1)
                {
                    // Interpolate line between values
                    double linevalue = IBase;
                    if (xBase != xValue2)
                        linevalue = linevalue + (xValue - xBase) / (xValue2 - xBase) * (IValue2 - IBase);
                    myResult -= linevalue;
                }
                else
                    myResult -= IBase;
            }
            Result = myResult;

                return true;
        }  // ExecuteFunction
		//------------------------------------------------------------------------------------------
    
        public void SetDataVector(IDataVector data)
        {
            m_DataVector = data;
        }
    }

	//------------------------------------------------------------------------------------------
	public class Function_Area : Function_base, ISupportDataVector
    {
        /// <summary>
        /// The spectrum is set through SetDataVector. While it is null the area stays 0.
        /// </summary>
        IDataVector m_DataVector = null;
        //------------------------------------------------------------------------------------------
		//	Function_Area Constructor  (Inherits from Function_base)
		//------------------------------------------------------------------------------------------
        public Function_Area()
        {
			// Area takes two region bounds plus an optional base and an optional second baseline
			// position, and also sets m_NumRegionArgs to 2.
			m_BaseFunctionName = "Area";
			m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleArea;
			m_NumParameters = 4;
			m_MinParameters = 2;
			m_NumRegionArgs = 2;
			m_ArgumentsAreXAxisUnits = true;

        }  // Function_Area Constructor
		//------------------------------------------------------------------------------------------
        public override bool ExecuteFunction(object [] Value, out object Result)
        {
            double xValue1 = (double)Value[0];
            double xValue2 = (double)Value[1];
            double xBase = -1;
            if (NumberOfParameters >= 3)
                xBase = (double)(Value[2]);
            double xValue3 = -1;
            if (NumberOfParameters >= 4)
                xValue3 = (double)(Value[3]);
            double IValue = 0;
            // -1 marks a baseline point as not given. A missing first point discards the second
            // as well.
            if (xBase == -1)
            {
                xBase = -1;
                xValue3 = -1;
            }
            else if (xValue3 == -1)
                xValue3 = -1;
 

            if (m_DataVector != null)
            {
                // Area.AreaCalc receives both region bounds and the two baseline positions, with
                // -1 for any absent, and writes its result through IValue.
                Area.AreaCalc(m_DataVector, xValue1, xValue2, xBase, xValue3, ref IValue);
            }

            // The result is a double, and 0 when no vector was available.
            Result = IValue;
            return true;
        }  // ExecuteFunction
		//------------------------------------------------------------------------------------------
        public void SetDataVector(IDataVector data)
        {
            m_DataVector = data;
        }
    }


	//------------------------------------------------------------------------------------------
	public class Function_PMin : Function_base, ISupportDataVector
    {
        /// <summary>
        /// The spectrum is set through SetDataVector. While it is null the result stays 0.
        /// </summary>
        IDataVector m_DataVector = null;
        //------------------------------------------------------------------------------------------
		//	Function_PMin Constructor  (Inherits from Function_base)
		//------------------------------------------------------------------------------------------
        public Function_PMin()
        {
			// Pmin uses the same argument layout and display signature as Area: two region bounds
			// and up to two baseline positions.
			m_BaseFunctionName = "Pmin";
			m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleArea;
			m_NumParameters = 4;
			m_MinParameters = 2;
			m_NumRegionArgs = 2;
			m_ArgumentsAreXAxisUnits = true;

        }  // Function_PMin Constructor
		//------------------------------------------------------------------------------------------
        public override bool ExecuteFunction(object [] Value, out object Result)
        {
            double xValue1 = (double)Value[0];
            double xValue2 = (double)Value[1];
            double xBase = -1;
            if (NumberOfParameters >= 3)
                xBase = (double)(Value[2]);
            double xValue3 = -1;
            if (NumberOfParameters >= 4)
                xValue3 = (double)(Value[3]);
            double IValue = 0;
            // Baseline positions follow the same -1 rule as Function_Area.
            if (xBase == -1)
            {
                xBase = -1;
                xValue3 = -1;
            }
            else if (xValue3 == -1)
                xValue3 = -1;
 

            if (m_DataVector != null)
            {
                // Area.PkMinCalc receives the same five inputs as AreaCalc and writes its result
                // through IValue.
                Area.PkMinCalc(m_DataVector, xValue1, xValue2, xBase, xValue3, ref IValue);
            }

            Result = IValue;
            return true;
        }  // ExecuteFunction
		//------------------------------------------------------------------------------------------
    
        public void SetDataVector(IDataVector data)
        {
            m_DataVector = data;
        }
    }

}  // namespace EquationParser
