// The example calling program: reads formulas from standard input, one a line, and prints each result.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using EquationParser;

namespace Calculator
{
    /// <summary>
    /// Usage: Calculator [spectrum.csv] &lt; formulas. A line "name = formula" stores the
    /// formula's result under name; any other line is checked and its result printed.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Reads standard input until it ends, treating each non-blank line as either an assignment
        /// or an expression, and prints one output line per input line.
        /// </summary>
        public static int Main(string[] args)
        {
            // Culture-sensitive formatting and parsing on this thread then use invariant rules,
            // such as '.' as the decimal separator.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            ResultTable results = new ResultTable();
            // Without a path, the DataVector category stays empty.
            if (args.Length > 0)
                results.SetSpectrum(CsvSpectrum.Load(args[0]));

            EvaluateEquation evaluator = new EvaluateEquation();
            // The name starts with a letter or underscore and excludes = < > ! " ( ). The "=(?!=)"
            // keeps comparisons out: "a == 2" does not match and is evaluated as an expression,
            // while "x = 3" gives name "x" and formula "3".
            Regex assignment = new Regex("^\\s*([A-Za-z_][^=<>!\"()]*?)\\s*=(?!=)\\s*(.*)$");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                    continue;

                string error;
                object value;
                Match match = assignment.Match(line);
                if (match.Success)
                {
                    string name = match.Groups[1].Value;
                    // When the name is rejected, the error is printed and nothing is evaluated or
                    // stored.
                    if (!evaluator.IsValidUniqueVariableName(results, name, out error))
                        Console.WriteLine(line + "  ->  " + error);
                    else if (!evaluator.Evaluate(results, match.Groups[2].Value, out value))
                        Console.WriteLine(line + "  ->  not evaluated");
                    else
                    {
                        // SetResult first removes any Parameter result whose name matches ignoring
                        // case, so "X = 5" replaces an earlier "x".
                        results.SetResult(name, value);
                        Console.WriteLine(name + " = " + Convert.ToString(value, CultureInfo.InvariantCulture));
                    }
                }
                else if (!evaluator.IsValidExpression(results, line, false, 0, 0, out error))
                    Console.WriteLine(line + "  ->  " + error);
                else if (evaluator.Evaluate(results, line, out value))
                    Console.WriteLine(line + "  =  " + Convert.ToString(value, CultureInfo.InvariantCulture));
                else
                    Console.WriteLine(line + "  ->  not evaluated");
            }
            // Returns 0 even when some lines failed.
            return 0;
        }
    }
}
