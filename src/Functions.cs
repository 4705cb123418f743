/*
 * Defines the built-in functions registered by FunctionFactory. Each subclass of Function_base
 * sets, in its constructor, a matching base name, a display name and a parameter count, and
 * computes in ExecuteFunction from an array of boxed arguments. Arguments are unboxed with
 * (double) casts, so a boxed value of another type throws InvalidCastException. Variable-count
 * functions loop over NumberOfParameters rather than the array length. Every ExecuteFunction
 * returns true except aTan2, which returns false when it does not get two arguments.
 * RandomSingleton gives Random one shared generator.
 */
using System;
using EquationParser.Properties;
using System.Linq;

namespace EquationParser
{
    #region Basic Math functions
    /* Trig Functions */
    public class Function_sin: Function_base
    {
        public Function_sin()
        {
            m_BaseFunctionName = "sin";
            // The display name appends resource text to the base name; matching uses only
            // m_BaseFunctionName. The argument is taken in radians, as Math.Sin expects.
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleRadians;
            m_NumParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result) 
        {
            Result = Math.Sin((double)Value[0]);
            return true;
        }
    }
    public class Function_cos : Function_base
    {
        public Function_cos()
        {
            m_BaseFunctionName = "cos";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleRadians ;
            m_NumParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result) 
        {
            Result = Math.Cos((double)Value[0]);
            return true;
        }
    }
    public class Function_tan : Function_base
    {
        public Function_tan()
        {
            m_BaseFunctionName = "tan";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleRadians ;
            m_NumParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result) 
        {
            Result = Math.Tan((double)Value[0]);
            return true;
        }
    }
    public class Function_asin : Function_base
    {
        public Function_asin()
        {
            m_BaseFunctionName = "asin";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleNumber ;
            m_NumParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result) 
        {
            // Math.Asin yields NaN for inputs outside -1..1, and the function still reports
            // success. Acos behaves the same way.
            Result = Math.Asin((double)Value[0]);
            return true;
        }
    }
    public class Function_acos : Function_base
    {
        public Function_acos()
        {
            m_BaseFunctionName = "acos";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleNumber ;
            m_NumParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result) 
        {
            Result = Math.Acos((double)Value[0]);
            return true;
        }
    }
    public class Function_atan : Function_base
    {
        public Function_atan()
        {
            m_BaseFunctionName = "atan";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleNumber ;
            m_NumParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result) 
        {
            Result = Math.Atan((double)Value[0]);
            return true;
        }
    }
    public class Function_cosh : Function_base
    {
        public Function_cosh()
        {
            m_BaseFunctionName = "cosh";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleRadians;
            m_NumParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result) 
        {
            Result = Math.Cosh((double)Value[0]);
            return true;
        }
    }
    public class Function_sinh : Function_base
    {
        public Function_sinh()
        {
            m_BaseFunctionName = "sinh";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleRadians ;
            m_NumParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result) 
        {
            Result = Math.Sinh((double)Value[0]);
            return true;
        }
    }
    public class Function_tanh : Function_base
    {
        public Function_tanh()
        {
            m_BaseFunctionName = "tanh";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleRadians ;
            m_NumParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result) 
        {
            Result = Math.Tanh((double)Value[0]);
            return true;
        }
    }

    /* Exponential Functions */
    public class Function_exp : Function_base
    {
        public Function_exp()
        {
            m_BaseFunctionName = "exp";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExamplePower;
            m_NumParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result)
        {
            Result = Math.Exp((double)Value[0]);
            return true;
        }
    }
    public class Function_expneg : Function_base
    {
        public Function_expneg()
        {
            m_BaseFunctionName = "expneg";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExamplePower;
            m_NumParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result)
        {
            // Negates before exponentiating, so an input of 1 gives e^-1, about 0.3679.
            Result = Math.Exp(-(double)Value[0]);
            return true;
        }
    }
    public  class Function_ten : Function_base
    {
        public Function_ten()
        {
            m_BaseFunctionName = "ten";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExamplePower;
            m_NumParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result)
        {
            // Raises 10 to the argument: 2 gives 100.
            Result = Math.Pow(10 , (double)Value[0]);
            return true;
        }
    }
    public class Function_tenneg : Function_base
    {
        public Function_tenneg()
        {
            m_BaseFunctionName = "tenneg";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExamplePower;
            m_NumParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result)
        {
            // Raises 10 to the negated argument: 2 gives 0.01.
            Result = Math.Pow(10 , -(double)Value[0]);
            return true;
        }
    }

    public class Function_min : Function_base
    {
        public Function_min()
        {
            m_BaseFunctionName = "Min";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleList;
            // -1 marks a variable argument count, and m_MinParameters sets the lowest count
            // allowed, here two.
            m_NumParameters = -1;
            m_MinParameters = 2;
        }
        public override bool ExecuteFunction(object [] Value , out object Result)
        {
            double MinValue = (double)Value[0];

            // The loop runs NumberOfParameters times, so that property must hold the actual
            // argument count when this runs. With the constructor's -1 the loop is skipped and
            // Value[0] is returned.
            for (int i = 0 ; i < this.NumberOfParameters ; i++)
            {
                // Starting from Value[0] and visiting it again at i = 0 does not change the
                // minimum. The same holds in Max.
                MinValue = Math.Min(MinValue , (double)Value[i]);
            }
            Result = MinValue;
            return true;
        }
    }
    public class Function_max : Function_base
    {
        public Function_max()
        {
            m_BaseFunctionName = "Max";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleList;
            m_NumParameters = -1;
            m_MinParameters = 2;
        }
        public override bool ExecuteFunction(object [] Value , out object Result)
        {
            double MaxValue = (double)Value[0];

            for (int i = 0 ; i < this.NumberOfParameters ; i++)
            {
                MaxValue = Math.Max(MaxValue , (double)Value[i]);
            }
            Result = MaxValue;
            return true;
        }
    }

    public class Function_sum : Function_base
    {
        public Function_sum()
        {
            m_BaseFunctionName = "Sum";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleList;
            m_NumParameters = -1;
            m_MinParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result)
        {
            // With no iterations, for example a count of 0 or -1, the sum stays 0.
            double SumValue = 0;

            for (int i = 0 ; i < this.NumberOfParameters ; i++)
            {
                SumValue += (double)Value[i];
            }
            Result = SumValue;
            return true;
        }
    }

    public class Function_average : Function_base
    {
        public Function_average()
        {
            m_BaseFunctionName = "Average";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleList;
            m_NumParameters = -1;
            m_MinParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result)
        {
            double AveValue = 0;

            // assumes at least 1 parameter
            for (int i = 0 ; i < this.NumberOfParameters ; i++)
            {
                AveValue += (double)Value[i];
            }
            Result = AveValue;
            // Divides only for a positive count; otherwise the plain sum is returned. Arguments 2,
            // 4 and 9 give 15 / 3 = 5. Avg below computes the same value under a shorter name.
            if (this.NumberOfParameters > 0)
            {
                Result = AveValue / this.NumberOfParameters;
            }
            return true;
        }
    }
    public class Function_avg : Function_base
    {
        public Function_avg()
        {
            m_BaseFunctionName = "Avg";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleList;
            m_NumParameters = -1;
            m_MinParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result)
        {
            double AveValue = 0;

            // assumes at least 1 parameter
            for (int i = 0 ; i < this.NumberOfParameters ; i++)
            {
                AveValue += (double)Value[i];
            }
            Result = AveValue;
            if (this.NumberOfParameters > 0)
            {
                Result = AveValue / this.NumberOfParameters; 
            }
            return true;
        }
    }
    /// <summary>
    /// Computes the sample standard deviation, dividing the squared deviations by n - 1.
    /// </summary>
    public class Function_stddeviation : Function_base
    {
        public Function_stddeviation()
        {
            m_BaseFunctionName = "StdDeviation";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleList;
            m_NumParameters = -1;
            m_MinParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result)
        {
            double AveValue = 0;
            double StandardDeviation;
            double Diff;
            double Sum;

            // Compute Average
            for (int i = 0 ; i < this.NumberOfParameters ; i++)
            {
                AveValue += (double)Value[i];
            }
            // This variable holds the mean until the final step reuses it for the result.
            StandardDeviation = AveValue;
            if (this.NumberOfParameters > 0)
            {
                StandardDeviation = AveValue / this.NumberOfParameters; 
            }

            // Next compute Standard Deviation Numerator
            Diff = 0;
            Sum = 0;
            for (int i = 0 ; i < this.NumberOfParameters ; i++)
            {
                Diff  = (double)Value[i] - StandardDeviation;
                Sum += Diff * Diff;
            }

            // Finally compute Standard Deviation
            StandardDeviation = 0;
            // A single value gives 0 instead of dividing by zero. For 1, 2, 3: the mean is 2, the
            // squares sum to 2, 2 / 2 = 1, and the square root is 1.
            if (this.NumberOfParameters > 1)
            {
                StandardDeviation = Math.Sqrt(Sum / (this.NumberOfParameters - 1)); 
            }
            Result =  StandardDeviation; 
            return true;
        }
    }
 
    /// <summary>
    /// Performs the same sample standard deviation as StdDeviation, under the shorter name Std.
    /// </summary>
    public class Function_std : Function_base
    {
        public Function_std()
        {
            m_BaseFunctionName = "Std";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleList;
            m_NumParameters = -1;
            m_MinParameters = 1;
        }
        public override bool ExecuteFunction(object[] Value, out object Result)
        {
            double AveValue = 0;
            double StandardDeviation;
            double Diff;
            double Sum;

            // Compute Average
            for (int i = 0; i < this.NumberOfParameters; i++)
            {
                AveValue += (double)Value[i];
            }
            StandardDeviation = AveValue;
            if (this.NumberOfParameters > 0)
            {
                StandardDeviation = AveValue / this.NumberOfParameters;
            }

            // Next compute Standard Deviation Numerator
            Diff = 0;
            Sum = 0;
            for (int i = 0; i < this.NumberOfParameters; i++)
            {
                Diff = (double)Value[i] - StandardDeviation;
                Sum += Diff * Diff;
            }

            // Finally compute Standard Deviation
            StandardDeviation = 0;
            if (this.NumberOfParameters > 1)
            {
                StandardDeviation = Math.Sqrt(Sum / (this.NumberOfParameters - 1));
            }
            Result = StandardDeviation;
            return true;
        }
    }

    public class Function_pow : Function_base
    {
        public Function_pow()
        {
            m_BaseFunctionName = "pow";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleBasePower;
            m_NumParameters = 2;
        }
        public override bool ExecuteFunction(object [] Value , out object Result)
        {
            Result = 0.0;
            // Without two arguments, or when NumberOfParameters is not 2, the result is 0.0 and
            // the call still returns true. pow(2,3) gives 8.
            if (Value != null && Value.GetLength(0) >= 2) 
            {
                if (this.NumberOfParameters == 2) 
                {
                    Result = Math.Pow((double)Value[0] , (double)Value[1]);
                }
            }
            return true;
        }
    }

    public class Function_ln : Function_base
    {
        public Function_ln()
        {
            m_BaseFunctionName = "ln";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleNumber;
            m_NumParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result)
        {
            // Math.Log is the natural log: 0 gives negative infinity and a negative input gives
            // NaN.
            Result = Math.Log(((double)Value[0]));
            return true;
        }
    }
    public class Function_negln : Function_base
    {
        public Function_negln()
        {
            m_BaseFunctionName = "negln";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleNumber;
            m_NumParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result)
        {
            Result = -Math.Log(((double)Value[0]));
            return true;
        }
    }
    public class Function_log10 : Function_base
    {
        public Function_log10()
        {
            m_BaseFunctionName = "log10";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleNumber;
            m_NumParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result)
        {
            Result = Math.Log10(((double)Value[0]));
            return true;
        }
    }
    public class Function_log : Function_base
    {
        public Function_log()
        {
            m_BaseFunctionName = "log";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleNumber;
            m_NumParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result)
        {
            // Log is base 10, the same as log10: 1000 gives 3.
            Result = Math.Log10(((double)Value[0]));
            return true;
        }
    }
    public class Function_neglog : Function_base
    {
        public Function_neglog()
        {
            m_BaseFunctionName = "neglog";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleNumber;
            m_NumParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result)
        {
            // Negated base-10 log: 0.001 gives 3.
            Result = -Math.Log10(((double)Value[0]));
            return true;
        }
    }

    public class Function_sqrt : Function_base
    {
        public Function_sqrt()
        {
            m_BaseFunctionName = "sqrt";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleNumber;
            m_NumParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result)
        {
            Result = Math.Sqrt(((double)Value[0]));
            return true;
        }
    }
    public class Function_invsqrt : Function_base
    {
        public Function_invsqrt()
        {
            m_BaseFunctionName = "invsqrt";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleNumber;
            m_NumParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result)
        {
            // An input of 4 gives 0.5. Zero, and negative inputs whose square root is NaN, fail
            // the positive test and give NaN rather than infinity.
            double InvSQRT = Math.Sqrt(((double)Value[0]));
            if (InvSQRT > 0)
            {
                InvSQRT = 1 / InvSQRT ;
            }
            else
            {
               InvSQRT = Double.NaN;
            }

            Result = InvSQRT;
            return true;
        }
    }

    /// <summary>
    /// The static readonly Instance is created once per process, so every Random() call draws from
    /// the same generator.
    /// </summary>
    public sealed class RandomSingleton
    {
        public static  readonly RandomSingleton Instance = new RandomSingleton();

        System.Random m_Random;     

        private RandomSingleton()    // Private constructor
        {
            // The fixed seed 1 makes the sequence repeat identically on each run of the process.
            m_Random = new System.Random(1);
        }

        public double GetRandomValue()
        {
            // NextDouble gives a value from 0 up to, but not including, 1.
            return m_Random.NextDouble();
        }
    }


    public class Function_random : Function_base
    {
        public Function_random()
        {
            m_BaseFunctionName = "Random";
            m_FunctionName = "Random()";
            // With zero parameters, IsFunctionName matches "Random" when a delimiter such as '('
            // or an operator follows it.
            m_NumParameters = 0;
        }
        public override bool ExecuteFunction(object [] Value , out object Result) 
        {
            Result = RandomSingleton.Instance.GetRandomValue();
            return true;
        }
    }

    public class Function_abs : Function_base
    {
        public Function_abs()
        {
            m_BaseFunctionName = "abs";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleNumber;
            m_NumParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result)
        {
            Result = Math.Abs(((double)Value[0]));
            return true;
        }
    }

    public class Function_atan2 : Function_base
    {
        public Function_atan2()
        {
            m_BaseFunctionName = "atan2";
            m_FunctionName = "aTan2(X1,X2)";
            m_NumParameters = 2;
        }
        public override bool ExecuteFunction(object [] Value , out object Result)
        {
            Result = 0;
            if (Value != null && Value.GetLength(0) >= 2) 
            {
                if (this.NumberOfParameters == 2) 
                {
                    // Math.Atan2 takes (y, x), and here the second argument is passed as y. So
                    // aTan2(1,0) computes Atan2(0,1) = 0, and aTan2(1,1) gives pi/4.
                    Result = Math.Atan2((double)Value[1] , (double)Value[0]);
                    return true;
                }
            }
            // Reached when fewer than two arguments arrive or NumberOfParameters is not 2; Result
            // stays 0.
            return false;
        }
    }

    public class Function_pi : Function_base
    {
        public Function_pi()
        {
            m_BaseFunctionName = "Pi";
            m_FunctionName = "Pi()";
            m_NumParameters = 0;
        }
        public override bool ExecuteFunction(object [] Value , out object Result)
        {
            Result = Math.PI;
            return true;
        }
    }
    #endregion

    #region Operations to Change number ranges
    public class Function_ceiling : Function_base
    {
        public Function_ceiling()
        {
            m_BaseFunctionName = "Ceiling";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleNumber;
            m_NumParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result)
        {
            Result = Math.Ceiling(((double)Value[0]));
            return true;
        }
    }
    public class Function_floor : Function_base
    {
        public Function_floor()
        {
            m_BaseFunctionName = "Floor";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleNumber ;
            m_NumParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result)
        {
            Result = Math.Floor(((double)Value[0]));
            return true;
        }
    }
    public class Function_round : Function_base
    {
        public Function_round()
        {
            m_BaseFunctionName = "Round";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleNumber ;
            m_NumParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result)
        {
            // Math.Round with no mode rounds halves to the even neighbour, so 2.5 gives 2 and 3.5
            // gives 4.
            Result = Math.Round(((double)Value[0]));
            return true;
        }
    }
    public class Function_truncate : Function_base
    {
        public Function_truncate()
        {
            m_BaseFunctionName = "Truncate";
            m_FunctionName = m_BaseFunctionName + Resources.IDS_ExampleNumber ;
            m_NumParameters = 1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result)
        {
            // Truncation drops the fraction toward zero, so -2.7 gives -2, whereas Floor gives -3.
            Result = Math.Truncate(((double)Value[0]));
            return true;
        }
    }
    #endregion

    #region SPECIAL FUNCTIONS

    public class Function_iftri : Function_base
    {
        public Function_iftri()
        {
            m_BaseFunctionName = "Iftri";
            m_FunctionName = "Iftri(X,Xlo,Xhi,Vlo,Vin,Vhi)";
            // Takes six arguments in the order shown in the display name: the value, two bounds,
            // then the results for below, inside and above the range.
            m_NumParameters = 6 ;
            m_MinParameters = -1;
        }
        public override bool ExecuteFunction(object [] Value , out object Result)
        {
            double inVal  = (double)Value[0];
            double vlow = (double)Value[1];
            double vHigh = (double)Value[2];
            double outVal;

            // Swaps the bounds so that Value[1] is the lower one. This reorders the passed-in
            // array itself, and the comparisons below read the swapped entries.
            if (vlow > vHigh)
            {
                object temp = Value[1];
                Value[1] = Value[2];
                Value[2] = temp;
            }

            // The inside result is the default, so a value equal to either bound counts as inside.
            // For Iftri(5,10,2,A,B,C) the bounds become 2 and 10 and the result is B; X = 1 gives
            // A and X = 12 gives C.
            outVal = (double)Value[4];
            if (inVal < (double)Value[1])
            {
                outVal = (double)Value[3];
            }
            else if (inVal > (double)Value[2])
            {
                outVal = (double)Value[5];
            }
            Result = outVal;
            return true;
        }
    }
    #endregion
}
