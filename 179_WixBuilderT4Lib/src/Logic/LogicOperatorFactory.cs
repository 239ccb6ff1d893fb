using System.Text.RegularExpressions;
using System.Linq;

namespace WixBuilderT4Lib.Logic
{
    /// <summary>
    /// Parses condition strings such as "AND(F(x),NOT(P(y==1)))" into an operator tree.
    /// </summary>
    public static class LogicOperatorFactory
    {
        public static LogicOperator FromString(string operatorStr)
        {
            // A failed match leaves both groups empty, so the name falls through to the default
            // case and throws.
            Match operatorMatch        = OperatorRegex.Match(operatorStr);

            string operatorName        = operatorMatch.Groups["Name"].Value;
            string operatorOperandsStr = operatorMatch.Groups["Operands"].Value;

            // Operator names are case-insensitive: "and", "And" and "AND" all match.
            string operatorNameUpper = operatorName.ToUpper();
            switch (operatorNameUpper)
            {
                case ("F"):
                    return new F(operatorOperandsStr);

                case ("P"):
                    // The string form "name==value" or "name!=value" is tried first; anything else
                    // becomes a boolean property name.
                    P p = PStr.FromString(operatorOperandsStr)
                          ?? PBool.FromString(operatorOperandsStr);

                    if (p == null)
                        throw new System.Exception("Cann't construct P predicate from string '" + operatorOperandsStr + "'");

                    return p;

                case ("NOT"):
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
        /// The split is flat, so a nested operator whose own operands contain commas is cut at
        /// those commas and is not parsed as one operand.
        /// </summary>
        private static LogicOperator[] ParseOperandsList(string operandsStr)
        {
            return operandsStr.Split(OperatorsDelimiter)
                              .Select(LogicOperatorFactory.FromString)
                              .ToArray();
        }

        private const char OperatorsDelimiter = ',';

        /// <summary>
        /// Operands are greedy up to the last ')', so "AND(F(a),F(b))" gives "F(a),F(b)".
        /// </summary>
        static readonly Regex OperatorRegex = new Regex("^\\s*(?<Name>\\w+)\\s*\\(\\s*(?<Operands>.+)\\s*\\)\\s*$",
                                                        RegexOptions.Compiled);
    }
}
