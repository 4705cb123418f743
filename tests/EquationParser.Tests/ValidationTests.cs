// Tests of the editor's checks: formulas, variable names, renaming and the x positions a formula names.
using System.Collections.Generic;
using Calculator;
using NorleriaDefines;
using Xunit;

namespace EquationParser.Tests
{
    public class ValidationTests : EquationTestBase
    {
        [Fact]
        public void IsValidExpressionReportsEachFault()
        {
            // Region and interpolation checks read the spectrum held in m_Results, so it is set
            // before validating.
            m_Results.SetSpectrum(Peak());
            Assert.Equal("Unmatched parenthesis.", Validate("2+(3"));
            Assert.Equal("Expression contains an illegal character.", Validate("2+foo"));
            // The message is prefixed with the function's own spelling, as "Getitem" further down
            // shows for the typed "GetItem".
            Assert.Equal("pow: Wrong number of arguments.", Validate("pow(1)"));
            Assert.Equal("Max: Wrong number of arguments.", Validate("Max(1)"));
            Assert.Equal("Lowercase: Cannot be passed a non numeric argument.", Validate("Lowercase(\"A\")", true));
            // An empty string means the formula passed, and any other string is the first fault
            // found.
            Assert.Equal("Cannot interpolate stored wavelength.", Validate("Area(500,600)"));
            Assert.Equal("", Validate("Max(1,2)*Area(130,170)"));
            Assert.Equal("", Validate("FindTextIndex(\"b\",\"abc\")+1", true));
            // Separators and parentheses inside quoted text are part of the text.
            Assert.Equal("", Validate("GetItem(\"red,green,blue\",2)"));
            Assert.Equal("", Validate("Uppercase(\"a,b\")"));
            Assert.Equal("", Validate("FindTextIndex(\"a,b\",\",\")"));
            Assert.Equal("", Validate("TextLength(\"x(y\")"));
            // The comma inside the quotes is not a separator, so GetItem receives one argument and
            // is refused.
            Assert.Equal("Getitem: Wrong number of arguments.", Validate("GetItem(\"a,b\")"));
        }

        [Fact]
        public void ComponentNamesAreCheckedWithoutTheirQuotes()
        {
            m_Evaluator.SetComponentResultDictionary(new Dictionary<string, double> { { "Water", 1.5 } });
            // Quotes are stripped before the name is looked up among the component dictionary
            // keys, and the bare name "Oil" leads the error.
            Assert.Equal("", Validate("C(\"Water\")"));
            Assert.Equal("Oil: Invalid argument expression.", Validate("C(\"Oil\")"));
        }

        [Fact]
        public void StoredXDataLimitInterpolationToTenUnits()
        {
            m_Results.SetSpectrum(CsvSpectrum.Load("spectrum.csv"));
            // The accepted 1102 and 1203 and the refused 1215 mark how far from the stored x
            // values of spectrum.csv a position may lie.
            Assert.Equal("", Validate("Y(1102)+Y(1203)"));
            Assert.Equal("Cannot interpolate stored wavelength.", Validate("Y(1215)"));
            m_Results.SetSpectrum(Peak());
            // On the stored axis of Peak(), Y(152) is refused.
            Assert.Equal("Cannot interpolate stored wavelength.", Validate("Y(152)"));
        }

        [Fact]
        public void EvenlySpacedAxisLimitsToItsRange()
        {
            // On an evenly spaced axis, any x between the ends is accepted, even with the ends
            // given high to low, and only positions outside them fail.
            m_Results.SetSpectrum(new CsvSpectrum(new CsvSpectrum.Axis(200, 100, AxisTypes.Intensity),
                                                  new CsvSpectrum.Axis(new double[] { 0, 5, 10 }, AxisTypes.Intensity)));
            Assert.Equal("", Validate("Y(152)"));
            Assert.Equal("Given wavelength is outside the wavelength limits.", Validate("Y(250)"));
        }

        [Fact]
        public void VariableNames()
        {
            string error;
            m_Results.SetResult("dose", 2.5);
            Assert.False(m_Evaluator.IsValidVariableName(m_Results, "", out error));
            Assert.Equal("Name is empty.", error);
            Assert.False(m_Evaluator.IsValidVariableName(m_Results, "my dose", out error));
            // The illegal character is quoted in the message.
            Assert.Equal("Expression contains an illegal character: ' '.", error);
            Assert.False(m_Evaluator.IsValidVariableName(m_Results, "area", out error));
            // Reserved words match without regard to case and are reported in their own spelling,
            // so "area" is reported as 'Area'.
            Assert.Equal("'Area' is a reserved word.", error);
            Assert.False(m_Evaluator.IsValidVariableName(m_Results, "Path", out error));
            Assert.Equal("'Path' is a reserved word.", error);
            Assert.False(m_Evaluator.IsValidVariableName(m_Results, "LoopIndex", out error));
            Assert.Equal("'LoopIndex' is a reserved word.", error);
            Assert.False(m_Evaluator.IsValidVariableName(m_Results, "Max(1,2)", out error));
            // A name already set in m_Results still counts as valid here.
            Assert.True(m_Evaluator.IsValidVariableName(m_Results, "dose", out error));
            // The uniqueness check compares names without regard to case and echoes the spelling
            // given.
            Assert.False(m_Evaluator.IsValidUniqueVariableName(m_Results, "DOSE", out error));
            Assert.Equal("'DOSE' has already been used.", error);
            Assert.True(m_Evaluator.IsValidUniqueVariableName(m_Results, "volume", out error));
            // On success, error is set to an empty string.
            Assert.Equal("", error);
        }

        [Fact]
        public void RenameVariableInEquation()
        {
            bool changed;
            // Only whole identifiers are replaced, so "dosex" stays as it is, and changed reports
            // whether any replacement was made.
            Assert.Equal("amount*2+dosex", m_Evaluator.RenameVariableInEquation("dose*2+dosex", "dose", "amount", out changed));
            Assert.True(changed);
            Assert.Equal("dosex", m_Evaluator.RenameVariableInEquation("dosex", "dose", "amount", out changed));
            Assert.False(changed);
            Assert.Equal("x+x", m_Evaluator.RenameVariableInEquation("abc+abc", "abc", "x", out changed));
            // Replacing with a name of a different length keeps the rest intact, and "abcd" is
            // left alone.
            Assert.Equal("xy+xy+abcd", m_Evaluator.RenameVariableInEquation("abc+abc+abcd", "abc", "xy", out changed));
        }

        [Fact]
        public void GetExpressionXAxisList()
        {
            m_Results.SetSpectrum(Peak());
            // X positions are collected in their order of appearance, first both Area limits and
            // then the Y position, while the numbers passed to Max are not collected.
            Assert.Equal(new List<double> { 1000, 1100, 1050 },
                         m_Evaluator.GetExpressionXAxisList(m_Results, "Area(1000,1100)+Y(1050)*Max(3,4)"));
        }
    }
}
