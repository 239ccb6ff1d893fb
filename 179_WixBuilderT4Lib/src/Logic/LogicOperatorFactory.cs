/*
 * Parses a condition string of the form Name(operands) into a tree of LogicOperator objects,
 * recursing into nested operators. Names are case-insensitive. F takes a feature name, P takes a
 * property predicate, NOT takes one operator, and AND and OR take comma-separated operators.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;

namespace WixBuilderT4Lib.Logic
{
    public static class LogicOperatorFactory
    {
        public static LogicOperator FromString(string operatorStr)
        {
            Match operatorMatch        = OperatorRegex.Match(operatorStr);

            // On a failed match both groups are empty strings, so the switch falls to the default
            // case and reports the whole input.
            string operatorName        = operatorMatch.Groups["Name"].Value;
            string operatorOperandsStr = operatorMatch.Groups["Operands"].Value;

            // Upper-casing lets "and(...)" and "AND(...)" both work.
            string operatorNameUpper = operatorName.ToUpper();
            switch (operatorNameUpper)
            {
                case ("F"):
                    return new F(operatorOperandsStr);

                case ("P"):
                    // PStr is tried first and yields null without == or !=, so "P(Platform ==
                    // x64)" becomes PStr while "P(DistributeDemoKey)" becomes PBool named
                    // "DistributeDemoKey".
                    P p = PStr.FromString(operatorOperandsStr)
                          ?? PBool.FromString(operatorOperandsStr);

                    if (p == null)
                        throw new System.Exception("Cann't construct P predicate from string '" + operatorOperandsStr + "'");

                    return p;

                case ("NOT"):
                    // NOT's operand string is parsed as a single operator, so "NOT(F(a))" negates
                    // F(a).
                    return new Not(LogicOperatorFactory.FromString(operatorOperandsStr));

                case ("AND"):
                    return new And(ParseOperandsList(operatorOperandsStr));

                case ("OR"):
                    return new Or(ParseOperandsList(operatorOperandsStr));

                default:
                    throw new System.Exception("Unknoun Logic Operator '" + operatorName + "' in operatorStr='" + operatorStr + "'");
            }
        }

        /// <summary>
        /// Splits at the commas outside parentheses only, so "F(a),OR(F(b),F(c))" gives "F(a)" and
        /// "OR(F(b),F(c))".
        /// </summary>
        private static LogicOperator[] ParseOperandsList(string operandsStr)
        {
            var operands = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i < operandsStr.Length; i++)
            {
                if (operandsStr[i] == '(')
                    depth++;
                else if (operandsStr[i] == ')')
                    depth--;
                else if (operandsStr[i] == OperatorsDelimiter && depth == 0)
                {
                    operands.Add(operandsStr.Substring(start, i - start));
                    start = i + 1;
                }
            }
            // The segment after the last top-level comma is added here, so input with no comma
            // yields one operand. Segments are not trimmed, but OperatorRegex allows surrounding
            // spaces, so "F(a), F(b)" still parses.
            operands.Add(operandsStr.Substring(start));

            return operands.Select(LogicOperatorFactory.FromString)
                           .ToArray();
        }

        private const char OperatorsDelimiter = ',';

        /// <summary>
        /// Operands run up to the last ')', so "AND(F(a),F(b))" gives "F(a),F(b)"; spaces before that
        /// ')' are left out.
        /// </summary>
        static readonly Regex OperatorRegex = new Regex("^\\s*(?<Name>\\w+)\\s*\\(\\s*(?<Operands>.+?)\\s*\\)\\s*$",
                                                        RegexOptions.Compiled);
    }
}
