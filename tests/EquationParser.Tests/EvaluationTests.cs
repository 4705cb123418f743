// Tests of formula evaluation: operators, named results, the built-in, text, plug-in, peak and quant functions.
using System;
using System.Collections.Generic;
using System.IO;
using NorleriaDefines;
using Xunit;

namespace EquationParser.Tests
{
    public class EvaluationTests : EquationTestBase
    {
        [Fact]
        public void Arithmetic()
        {
            Assert.Equal(17.3, EvalNumber("2.5+3.7*4"), 10);
            Assert.Equal(20.0, EvalNumber("(2+3)*4"));
            Assert.Equal(11.0, EvalNumber("10-2+3"));
            // A minus at the start or right after an operator is read as a sign, not a
            // subtraction.
            Assert.Equal(-6.0, EvalNumber("2*-3"));
            Assert.Equal(-3.0, EvalNumber("-6/2"));
            Assert.Equal(1.5, EvalNumber("7.5 MOD 2"));
            Assert.Equal(-2.0 / 3.0, EvalNumber("2/-3"), 10);
            // MOD keeps the sign of the dividend, so 2 MOD -3 is 2, and 7.5 MOD 2 keeps the
            // fraction, 1.5.
            Assert.Equal(2.0, EvalNumber("2 MOD -3"));
            object value;
            Assert.False(m_Evaluator.Evaluate(m_Results, "()", out value));
        }

        [Fact]
        public void ComparisonsLogicAndText()
        {
            Assert.Equal(true, Eval("1+2>2"));
            Assert.Equal(false, Eval("3 <> 3"));
            Assert.Equal(false, Eval("TRUE AND FALSE"));
            Assert.Equal(true, Eval("1>2 OR 2>=2"));
            Assert.Equal("abcd", Eval("\"ab\" & \"cd\""));
            Assert.Equal(true, Eval("\"ab\" == \"ab\""));
            // With a text operand, + joins as text rather than adding.
            Assert.Equal("a1", Eval("\"a\" + 1"));
            object value;
            Assert.False(m_Evaluator.Evaluate(m_Results, "TRUE > \"abc\"", out value));
            Assert.False(m_Evaluator.Evaluate(m_Results, "1 < \"abc\"", out value));
            // AND needs true/false operands, so numbers make the evaluation fail, as does
            // comparing a text with a number or a boolean.
            Assert.False(m_Evaluator.Evaluate(m_Results, "1 AND 1", out value));
        }

        [Fact]
        public void NamedResults()
        {
            DateTime start = new DateTime(2021, 3, 5, 10, 0, 0);
            m_Results.SetResult("dose", 2.5);
            m_Results.SetResult("count", 3);
            m_Results.SetResult("label", "abc");
            m_Results.SetResult("start", start);
            m_Results.SetResult("finish", start.AddHours(1));

            Assert.Equal(5.0, EvalNumber("dose*2"));
            Assert.Equal(7.0, EvalNumber("count*2+1"));
            Assert.Equal("abcd", Eval("label & \"d\""));
            // Subtracting two stored DateTime values gives seconds, so values an hour apart give
            // 3600.
            Assert.Equal(3600.0, EvalNumber("finish - start"));
            // A date converts to text as year_month_day with no zero padding.
            Assert.Equal("2021_3_5", Eval("ToText(start)"));
        }

        [Fact]
        public void MathAndStatisticsFunctions()
        {
            Assert.Equal(0.0, EvalNumber("sin(0)"));
            Assert.Equal(1024.0, EvalNumber("pow(2,10)"));
            Assert.Equal(14.0, EvalNumber("Max(3,7,5)*2"));
            Assert.Equal(1.0, EvalNumber("Max(Min(1,5),-2)"));
            Assert.Equal(4.0, EvalNumber("Average(2,4,6)"));
            // 2 is the sample deviation: the squared deviations 4+0+4 = 8, divided by n-1 = 2,
            // give 4, whose root is 2; dividing by n would give about 1.63.
            Assert.Equal(2.0, EvalNumber("StdDeviation(2,4,6)"));
            // The arguments are x,y pairs: (1,2), (2,4) and (3,6) lie on y = 2x.
            Assert.Equal(2.0, EvalNumber("Slope(1,2,2,4,3,6)"));
            Assert.Equal(1.0, EvalNumber("Intercept(1,3,2,5)"), 10);
            // When every x is the same, both Slope and Intercept are expected to give -1, for two
            // points or three.
            Assert.Equal(-1.0, EvalNumber("Slope(2,1,2,3)"));
            Assert.Equal(-1.0, EvalNumber("Intercept(2,1,2,3)"));
            Assert.Equal(-1.0, EvalNumber("Slope(0.1,1,0.1,5,0.1,2)"));
            Assert.Equal(-1.0, EvalNumber("Intercept(0.7,1,0.7,5,0.7,2)"));
            Assert.Equal(2.0, EvalNumber("ZSlope(1,2,2,4)"));
            Assert.Equal(2.0, EvalNumber("Iftri(5,0,10,1,2,3)"));
            Assert.Equal(1.0, EvalNumber("If2rng(5,8,2,10,12,1,0)"));
            Assert.Equal(0.0, EvalNumber("If2rng(5,8,2,10,12,1,0,0)"));
        }

        [Fact]
        public void TextFunctions()
        {
            m_Results.SetResult("lines", "a\r\nb\r\nc");
            m_Results.SetResult("mixed", "a\nb\r\nc");
            // 0.109 rounded to two decimals gives "0.11"; ToNumber and TextLength return doubles,
            // hence 12.5 and 3.0.
            Assert.Equal("0.11", Eval("ToText(0.109,2)"));
            Assert.Equal(12.5, Eval("ToNumber(\"12.5\")"));
            Assert.Equal(3.0, Eval("TextLength(\"abc\")"));
            Assert.Equal("abc", Eval("Lowercase(\"AbC\")"));
            // GetItem counts from 1 and trims the spaces around the comma-separated item.
            Assert.Equal("b", Eval("GetItem(\"a, b ,c\",2)"));
            Assert.Equal("b", Eval("GetLine(lines,2)"));
            // Lines split on a bare \n as well as on \r\n.
            Assert.Equal("b", Eval("GetLine(mixed,2)"));
            Assert.Equal("abc", Eval("ExtractText(\"abc\",0,3)"));
            // ExtractText and FindTextIndex count from 0, so "ll" starts at index 2 of "hello".
            Assert.Equal(2.0, Eval("FindTextIndex(\"hello\",\"ll\")"));
            Assert.Equal("PASS", Eval("PassFail(1<2)"));
            Assert.Equal("FAIL", Eval("PassFail(1>2)"));
        }

        [Fact]
        public void PluginFunctions()
        {
            // A uniquely named temporary file exists for the duration of the test; finally removes
            // it even when an assertion fails.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, "x");
            try
            {
                DateTime before = DateTime.Now;
                object now = Eval("CurrentTime()");
                Assert.InRange((DateTime)now, before, DateTime.Now);
                Assert.Equal("A", Eval("ToChar(65)"));
                Assert.Equal(true, Eval("DoesFileExist(\"" + file + "\")"));
                Assert.Equal(false, Eval("DoesFileExist(\"" + file + ".none\")"));
                // The file exists, so UniqueFilename is expected to add _1 before the extension.
                Assert.Equal(Path.ChangeExtension(file, null) + "_1.txt", Eval("UniqueFilename(\"" + file + "\")"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void PeakFunctionsOnTheSpectrumSet()
        {
            m_Evaluator.SetSpectrumDataVector(Peak());
            // y at 155 lies halfway between 10 at 150 and 6 at 160, which gives 8.
            Assert.Equal(8.0, EvalNumber("Y(155)"));
            // Trapezoids from 130 to 170 over y 2,6,10,6,2 give 40+80+80+40 = 240.
            Assert.Equal(240.0, EvalNumber("Area(130,170)"));
            Assert.Equal(10.0, EvalNumber("Pmax(120,180)"));
            Assert.Equal(150.0, EvalNumber("Ploc(120,180)"));
            // 145 lies halfway between 6 and 10, and with no baseline points given the height is
            // 8.
            Assert.Equal(8.0, EvalNumber("PkHgt(145)"));
            // The baseline points at 130 and 170 both have y 2, a flat line at 2; subtracting it
            // across the 40-wide region takes 80 from 240.
            Assert.Equal(160.0, EvalNumber("PkArea(130,170,130,170)"));
            // Half the peak height is 5, crossed at 137.5 between 2 and 6 and at 162.5 between 6
            // and 2, a width of 25.
            Assert.Equal(25.0, EvalNumber("Pwidth(100,200)"));
        }

        [Fact]
        public void PeakFunctionsOnTheStoredSpectrum()
        {
            // Here the spectrum comes through the result table's DataVector category instead of
            // SetSpectrumDataVector.
            m_Results.SetSpectrum(Peak());
            Assert.Equal(8.0, EvalNumber("Y(155)"));
        }

        [Fact]
        public void IntensityConversionsFollowTheYAxisUnit()
        {
            double[] x = { 100, 200 };
            m_Evaluator.SetSpectrumDataVector(Spectrum(x, new double[] { 10, 10 }, AxisTypes.Percent));
            // 10 percent is a transmittance of 0.1, whose absorbance -log10(0.1) is 1.
            Assert.Equal(1.0, EvalNumber("A(150)"), 10);
            Assert.Equal(0.1, EvalNumber("T(150)"), 10);
            m_Evaluator.SetSpectrumDataVector(Spectrum(x, new double[] { 1, 1 }, AxisTypes.Absorbance));
            // From an absorbance of 1, R is expected to be 10^-1 = 0.1, and A stays 1.
            Assert.Equal(0.1, EvalNumber("R(150)"), 10);
            Assert.Equal(1.0, EvalNumber("A(150)"), 10);
        }

        [Fact]
        public void QuantResultDictionaries()
        {
            m_Evaluator.SetComponentResultDictionary(new Dictionary<string, double> { { "Water", 1.5 } });
            m_Evaluator.SetUncertaintyResultDictionary(new Dictionary<string, double> { { "WaterUncertainty", 0.2 } });
            m_Evaluator.SetMeasurementResultDictionary(new Dictionary<string, double> { { "Peak1", 7 } });
            m_Evaluator.SetCompositeResultDictionary(new Dictionary<string, double> { { "Total", 9 } });
            Assert.Equal(1.5, EvalNumber("C(\"Water\")"));
            // U looks up the component name with "Uncertainty" appended.
            Assert.Equal(0.2, EvalNumber("U(\"Water\")"));
            Assert.Equal(7.0, EvalNumber("M(\"Peak1\")"));
            Assert.Equal(9.0, EvalNumber("V(\"Total\")"));
            // A name missing from the dictionary gives 0 rather than a failed evaluation.
            Assert.Equal(0.0, EvalNumber("C(\"Oil\")"));
        }
    }
}
