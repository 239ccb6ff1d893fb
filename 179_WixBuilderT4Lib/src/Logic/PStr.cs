/*
 * Predicate that compares a property's string value with a literal using == or !=. FromString
 * returns null when the text has no such operator, so the factory can fall back to PBool.
 */
using System;
using System.Text.RegularExpressions;

using WixBuilderT4Lib.BuildProperties;

namespace WixBuilderT4Lib.Logic
{
    public class PStr : P
    {
        public static P FromString(string operandsStr)
        {
            Match predicateMatch = PropertyConditionRegex.Match(operandsStr);

            if (!predicateMatch.Success)
                return null;

            // PropName matches word characters only, so a name containing a dot, such as
            // "this.FileExist", never matches here.
            string propNameRaw = predicateMatch.Groups["PropName"].Value;

            string comparisonStr = predicateMatch.Groups["PropComparison"].Value;

            PropertyComparison propComparison;

            // The regex only captures "==" or "!=", so these two cases cover its matches.
            switch (comparisonStr)
            {
                case "==":
                    propComparison = PropertyComparison.Eq;
                    break;

                case "!=":
                    propComparison = PropertyComparison.NotEq;
                    break;

                default:
                    throw new System.Exception("Wrong PropertyComparison '" + predicateMatch.Groups["PropComparison"].Value + "' in '" + operandsStr + "'");
            }

            // Any run of quote characters of either kind is stripped from both ends; "Platform ==
            // 'x64'" gives value "x64".
            string val4Comp = predicateMatch.Groups["Val4Comp"].Value.Trim('\'', '"');

            return new PStr(propNameRaw, propComparison, val4Comp);
        }

        public PStr(string propName, PropertyComparison propComparison, string val4Comp)
            : base(propName)
        {
            PropertyComparison = propComparison;
            ValueForComparison = val4Comp;
        }

        public string ValueForComparison { get; }
        public PropertyComparison PropertyComparison { get; }

        protected override bool DoCalc(PLogicContext pLogicContext)
        {
            // For a plain Property this is exact ordinal equality with the stored value; NotEq
            // negates that result.
            bool eq = pLogicContext.TestPropertyValue(PropertyName, ValueForComparison);

            switch (PropertyComparison)
            {
                case (PropertyComparison.Eq):
                    return eq;

                case (PropertyComparison.NotEq):
                    return !eq;

                default:
                    throw new System.Exception(string.Format("INTERNAL ERROR: PropertyComparison={0}", PropertyComparison));
            }
        }

        /// <summary>
        /// Val4Comp is greedy, so trailing spaces stay in it; when called from the factory those
        /// spaces are already removed before the closing ')'.
        /// </summary>
        static readonly Regex PropertyConditionRegex = new Regex("^\\s*(?<PropName>\\w+)\\s*(?<PropComparison>==|!=)\\s*(?<Val4Comp>.+)\\s*$"
                                                                 , RegexOptions.Compiled);
    }
}
