using System;

namespace EquationParser
{
    /// <summary>
    /// Members take implicit values in declaration order, so inserting or reordering shifts every
    /// later value; appending at the end keeps existing values stable.
    /// </summary>
    public enum EquationTypes
    {
      Equation_Add,
      Equation_Subtract,
      Equation_Divide,
      Equation_Multiply,
      Equation_Modulo,

      Equation_LeftParen,
      Equation_RightParen,

      /// <summary>
      /// Equation_0 through Equation_9 have consecutive values, so a digit maps by offset:
      /// Equation_0 + 3 is Equation_3. Keep these ten together and in order.
      /// </summary>
      Equation_0,
      Equation_1,
      Equation_2,
      Equation_3,
      Equation_4,
      Equation_5,
      Equation_6,
      Equation_7,
      Equation_8,
      Equation_9,
      Equation_Decimal,

      Equation_PI,

      Equation_ResultTag,
      Equation_FunctionTag,

      Equation_Negative,

      Equation_GreaterThan,
      Equation_LessThan,
      Equation_GreaterThanOrEqualTo,
      Equation_LessThanOrEqualTo,
      Equation_EqualTo,
      Equation_NotEqualTo,
      Equation_And,
      Equation_Or,
      Equation_LogicTag,

      Equation_Illegal,

      Equation_StringAdd,
      Equation_FalseLiteral,
      Equation_TrueLiteral
    }

    /// <summary>
    ///  This interface allows you to build classes that perform functions based on parameter passable jobs,
    ///  so that the equation parser is enhanced with your functions.
    /// </summary>
    public interface IEquationFunction
    {
        /// <summary>
        /// Cannot contain parentheses
        /// </summary>
        string FunctionName { get; }
        string BaseFunctionName { get; }
        int BaseFunctionNameLength { get; }
        int NumberOfParameters { get; set; }
        int MinParameters { get; }
        Type ReturnType { get; }

        bool ArgumentsAreXAxisUnits { get; }

        // do you want it to be displayed in the built in equation dropdown
        bool DisplayInEditor { get; }

        bool IsFunctionName(string FunctionName);
        /// <summary>
        /// The arguments arrive as one object array, and the value comes back through Result,
        /// separate from the returned bool.
        /// </summary>
        bool ExecuteFunction(object[] Value, out object Result);
    }
    public interface ISupportDataVector
    {
        /// <summary>
        /// Implemented by an add-in function that also needs a data vector, in addition to
        /// IEquationFunction.
        /// </summary>
        void SetDataVector(DataVectorInterfaces.IDataVector dataVector);
    }
    public interface ISupportQuantUncertainty
    {
        void SetQuantUncertaintyResult(object obj);
    }
    public interface ISupportQuantMeasurement
    {
        void SetQuantMeasurementResult(object obj);
    }
    public interface ISupportQuantComponent
    {
        void SetQuantComponentResult(object obj);
    }
    public interface ISupportQuantComposite
    {
        void SetQuantCompositeResult(object obj);
    }
}
