// Tests of the function catalogue: name matching and the listing with its plug-ins.
using System.Collections.Generic;
using Xunit;

namespace EquationParser.Tests
{
    public class FunctionFactoryTests
    {
        [Fact]
        public void GetMatchingFunctionAndListing()
        {
            FunctionFactory factory = new FunctionFactory();
            IEquationFunction function;
            int size;
            // The returned size is the length of the matched name, which is 5 for "log10", not the
            // length of the whole call.
            Assert.True(factory.GetMatchingFunction("log10(100)", out function, out size));
            Assert.Equal("log10", function.BaseFunctionName);
            Assert.Equal(5, size);
            Assert.True(factory.GetMatchingFunction("tenneg(1)", out function, out size));
            Assert.Equal("tenneg", function.BaseFunctionName);
            Assert.True(factory.GetMatchingFunction("Pi+1", out function, out size));
            Assert.Equal("Pi", function.BaseFunctionName);
            // "Pi" matches before a "+", but "Pix" does not match, and a space between "sin" and
            // its parenthesis also prevents a match.
            Assert.False(factory.GetMatchingFunction("Pix", out function, out size));
            Assert.False(factory.GetMatchingFunction("sin (1)", out function, out size));
            // A failed match leaves the out function null.
            Assert.Null(function);

            List<string> names = new List<string>();
            // Enumerating the factory yields Count entries in a fixed order: Average comes first,
            // and U comes before ToChar.
            foreach (IEquationFunction listed in factory)
                names.Add(listed.BaseFunctionName);
            Assert.Equal(factory.Count, names.Count);
            Assert.Equal("Average", names[0]);
            Assert.Contains("ToChar", names);
            Assert.Contains("CurrentTime", names);
            Assert.True(names.IndexOf("U") < names.IndexOf("ToChar"));
        }
    }
}
