// Shared set-up for the tests: invariant culture, the example's result table, an evaluator and made spectra.
using System;
using System.Globalization;
using Calculator;
using EquationParser;
using NorleriaDefines;
using Xunit;

namespace EquationParser.Tests
{
    public abstract class EquationTestBase
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts with an empty result
        /// table and its own evaluator.
        /// </summary>
        protected ResultTable m_Results = new ResultTable();
        protected EvaluateEquation m_Evaluator = new EvaluateEquation();

        protected EquationTestBase()
        {
            // Set here so that culture-dependent number parsing and formatting on this thread use
            // '.' as the decimal point, as the formulas and expected texts in these tests do.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        protected object Eval(string formula)
        {
            object value;
            // A failed evaluation fails the test, with the formula as the message.
            Assert.True(m_Evaluator.Evaluate(m_Results, formula, out value), formula);
            return value;
        }

        protected double EvalNumber(string formula)
        {
            return Convert.ToDouble(Eval(formula));
        }

        protected string Validate(string formula, bool numericOnly = false)
        {
            string error;
            bool valid = m_Evaluator.IsValidExpression(m_Results, formula, numericOnly, 0, 0, out error);
            // The evaluator's verdict and its error text must agree: the formula is valid exactly
            // when the error is empty.
            Assert.Equal(valid, error.Length == 0);
            return error;
        }

        /// <summary>
        /// A triangle peak of height 10 at x = 150: y 0,0,0,2,6,10,6,2,0,0,0 over x 100..200 in steps of 10.
        /// </summary>
        protected static CsvSpectrum Peak()
        {
            return Spectrum(new double[] { 100, 110, 120, 130, 140, 150, 160, 170, 180, 190, 200 },
                            new double[] { 0, 0, 0, 2, 6, 10, 6, 2, 0, 0, 0 }, AxisTypes.Intensity);
        }

        protected static CsvSpectrum Spectrum(double[] x, double[] y, AxisTypes yType)
        {
            // The X axis is always typed Intensity; only yType varies, which is what the
            // unit-conversion tests change.
            return new CsvSpectrum(new CsvSpectrum.Axis(x, AxisTypes.Intensity), new CsvSpectrum.Axis(y, yType));
        }
    }
}
