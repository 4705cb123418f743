// Tests of the rules the peak functions rest on: baselines, axis direction and spacing, and each region measure.
using System;
using Calculator;
using NorleriaDefines;
using Xunit;

namespace EquationParser.Tests
{
    public class PeakRuleTests : EquationTestBase
    {
        [Fact]
        public void BaselineThroughZeroOneTwoAndSixPoints()
        {
            // y = 2x with a peak of 5 at x = 6; the noise at 1, 2, 10 and 11 cancels in a least-squares fit.
            m_Evaluator.SetSpectrumDataVector(Spectrum(new double[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 },
                new double[] { 2.5, 3.5, 6, 8, 11, 17, 15, 16, 18, 19.5, 22.5 }, AxisTypes.Intensity));
            // With only a position and no baseline points, PkHgt returns the raw y at 6, which is
            // 17.
            Assert.Equal(17.0, EvalNumber("PkHgt(6)"));
            // One baseline point gives a flat baseline at y(1) = 2.5, so the result is 17 - 2.5 =
            // 14.5.
            Assert.Equal(14.5, EvalNumber("PkHgt(6,1)"));
            // Two baseline points give the line through (1, 2.5) and (11, 22.5), with slope 2 and
            // value 12.5 at x = 6, so the result is 17 - 12.5 = 4.5.
            Assert.Equal(4.5, EvalNumber("PkHgt(6,1,11)"), 10);
            // The six points leave residuals of +0.5, -0.5, 0, 0, -0.5 and +0.5 against 2x, and
            // both their sum and their x-weighted sum are 0, so the baseline at 6 is 12.
            Assert.Equal(5.0, EvalNumber("PkHgt(6,1,2,3,9,10,11)"), 10);
            // Y given baseline points subtracts the same baseline as PkHgt.
            Assert.Equal(4.5, EvalNumber("Y(6,1,11)"), 10);
            // An x below the first axis value of 1 evaluates to the first y.
            Assert.Equal(2.5, EvalNumber("Y(0)"));
        }

        [Fact]
        public void DescendingAndEvenlySpacedAxes()
        {
            double[] y = { 0, 0, 0, 2, 6, 10, 6, 2, 0, 0, 0 };
            // The axis descends, so 145 lies between 150 (y = 10) and 140 (y = 6), and linear
            // interpolation gives 8.
            m_Evaluator.SetSpectrumDataVector(Spectrum(new double[] { 200, 190, 180, 170, 160, 150, 140, 130, 120, 110, 100 }, y, AxisTypes.Intensity));
            Assert.Equal(8.0, EvalNumber("Y(145)"));
            // With the limits given high to low, the trapezoids of width 10 are 40 + 80 + 80 + 40
            // = 240, and the result is positive.
            Assert.Equal(240.0, EvalNumber("Area(170,130)"));
            // This evenly spaced axis runs from 100 to 200 in steps of 10 over the 11 y values, so
            // the same peak now rises toward higher x.
            m_Evaluator.SetSpectrumDataVector(new CsvSpectrum(new CsvSpectrum.Axis(100, 200, AxisTypes.Intensity),
                                                              new CsvSpectrum.Axis(y, AxisTypes.Intensity)));
            // 155 lies between 150 (y = 10) and 160 (y = 6), which gives 8.
            Assert.Equal(8.0, EvalNumber("Y(155)"));
            Assert.Equal(240.0, EvalNumber("Area(130,170)"));
        }

        [Fact]
        public void RegionMeasures()
        {
            m_Evaluator.SetSpectrumDataVector(Peak());
            Assert.Equal(2.0, EvalNumber("Pmin(130,170)"));
            Assert.Equal(6.0, EvalNumber("Pavg(130,170)"));
            Assert.Equal(8.0, EvalNumber("PkMax(130,170,130)"));
            Assert.Equal(0.0, EvalNumber("PkMin(130,170,130,170)"));
            // At evaluation, a region with no data yields 0 instead of failing.
            Assert.Equal(0.0, EvalNumber("Area(300,400)"));
            Assert.Equal(137.5, EvalNumber("Pcut(100,200)"));
            // The order of the limits sets the side from which the cut is sought, so swapping them
            // moves the result from 137.5 to 162.5.
            Assert.Equal(162.5, EvalNumber("Pcut(200,100)"));
            Assert.Equal(0.0, EvalNumber("Pwidth(145,200)"));
            // For a Gaussian, area = height * sigma * sqrt(2π), so an area of 260 and a top of 10
            // give sigma, and the half width at half height is sigma * sqrt(2 ln 2).
            double sigma = 260 / (10 * Math.Sqrt(2 * Math.PI));
            Assert.Equal(sigma * Math.Sqrt(2 * Math.Log(2)), EvalNumber("Ghalfwidth(100,200)"), 10);
            Assert.Equal(0.8, EvalNumber("YR(155,150)"), 10);
        }

        [Fact]
        public void PeakLocationIsRefinedUnlessTheTopEndsTheRegion()
        {
            m_Evaluator.SetSpectrumDataVector(Spectrum(new double[] { 130, 140, 150, 160, 170 },
                new double[] { 2, 6, 10, 8, 2 }, AxisTypes.Intensity));
            // A parabola through (140, 6), (150, 10) and (160, 8) has its vertex 0.5 * (6 - 8) /
            // (6 - 20 + 8) = 1/6 of a step past 150, which is 10/6 = 5/3.
            Assert.Equal(150.0 + 5.0 / 3.0, EvalNumber("PkLoc(130,170)"), 10);
            // Ploc returns the sampled x of the top without refinement.
            Assert.Equal(150.0, EvalNumber("Ploc(130,170)"));
            // When the top ends the region there is no neighbour beyond it, so PkLoc returns the
            // sample itself.
            Assert.Equal(150.0, EvalNumber("PkLoc(130,150)"));
        }
    }
}
