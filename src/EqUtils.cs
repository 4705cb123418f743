/*
 * Turns a boxed DateTime into a file-name style text and tries to read an object's text as a
 * double. The number reader checks the characters first and picks invariant or caller-separator
 * parsing from the last separator it sees.
 */
using System;
using System.Globalization;

namespace EquationParser
{
    static class EqUtils
    {
        public static string ConvertDateTimeToString(object dtObject)
        {
            DateTime dtDayTime = (DateTime)dtObject;
            // Month and day are not zero-padded, so month 3 and day 7 end the text as "_3_7". A
            // boxed value that is not a DateTime throws InvalidCastException, and null throws
            // NullReferenceException.
            return (string.Format("{0}_{1}_{2}",dtDayTime.Year,dtDayTime.Month,dtDayTime.Day));
        }

        /// <summary>
        /// Returns true only when the text parses. On success ResultValue holds a boxed double;
        /// otherwise it holds the input's ToString() text, so callers can keep the value as a
        /// string.
        /// </summary>
        public static bool ConvertStringToDouble(object expressionObject, out object ResultValue, char DecimalSeparator)
        {
            string expressionString = expressionObject.ToString();
            bool bWorked = false;
            bool bPossibleNumericValue = true;

            // Holds the last separator character met in the scan. A space means none was seen,
            // which sends the text to the culture-based parse.
            char foundSeparator = ' ';
            foreach (char ch in expressionString)
            {
                // Digits, the caller's separator, '.', lower-case 'e' and '-' are accepted. Any
                // other character, including 'E' or '+', marks the text as not numeric.
                if (ch == DecimalSeparator)
                    foundSeparator = ch;
                else if (ch == '.')
                    foundSeparator = ch;
                else if (ch >= '0' && ch <= '9')
                    ;
// The following is needed for scientific notation
                else if (ch == 'e')
                    ;
                else if (ch == '-')
                    ;
                else
                {
                    bPossibleNumericValue = false;
                    break;
                }
            }
            if (bPossibleNumericValue == true)
            {
                double doubleResult;
                // A '.' is read invariantly only when the caller's separator is something else.
                // With separator ',', "1.5" comes here and gives 1.5, while "1,5" takes the other
                // branch and also gives 1.5.
                if (foundSeparator == '.' && foundSeparator != DecimalSeparator)
                {
                    if (double.TryParse(expressionString,NumberStyles.Float,CultureInfo.InvariantCulture,out doubleResult) == true)
                    {
                        ResultValue = doubleResult;
                        bWorked = true;
                    }
                    else
                    {
                        ResultValue = expressionString;
                        bWorked = false;
                    }
                }
                else
                {
                    // This branch reads the caller's separator as the decimal point, with the rest
                    // of the current culture's number format.
                    NumberFormatInfo numberFormat = (NumberFormatInfo)NumberFormatInfo.CurrentInfo.Clone();
                    numberFormat.NumberDecimalSeparator = DecimalSeparator.ToString();
                    if (double.TryParse(expressionString,NumberStyles.Float | NumberStyles.AllowThousands,numberFormat,out doubleResult) == true)
                    {
                        ResultValue = doubleResult;
                        bWorked = true;
                    }
                    else
                    {
                        ResultValue = expressionString;
                        bWorked = false;
                    }
                }
            }
            else
            {
                // Non-numeric text skips parsing, and bWorked stays false.
                ResultValue = expressionString;
            }

            return bWorked;
        }
    }
}
