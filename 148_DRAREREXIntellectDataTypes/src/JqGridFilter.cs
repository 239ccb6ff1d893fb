/*
 * Holds a jqGrid-style filter, made of groupOp and a list of field/op/data rules, and applies it
 * to lists held in memory through System.Linq.Dynamic.Core. FilterData runs the rules in order,
 * and each one filters the output of the rule before it, so the rules act as AND whatever groupOp
 * holds. GetFieldCondition and GetFieldRule find the first rule for a field. JqGridFilterRule can
 * also turn a single rule into a dynamic LINQ predicate string in which the value stays a @0
 * parameter, after checking that the field is a plain member path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Reflection;
using DRAREREX.Intellect.DataTypes.Extensions;

namespace DRAREREX.Intellect.DataTypes
{
    public class JqGridFilter
    {
        /// <summary>
        /// The rules call ToString() on the filtered field, which the dynamic LINQ parser allows only when asked.
        /// </summary>
        private static readonly ParsingConfig parsingConfig = new ParsingConfig { AllowEqualsAndToStringMethodsOnObject = true };

        /// <summary>
        /// Тип объединения условий (AND or OR)
        /// </summary>
        public string groupOp { get; set; }

        /// <summary>
        /// Массив условий
        /// </summary>
        public JqGridFilterRule[] rules { get; set; }

        /// <summary>
        /// Возвращает условие для заданного поля или пустую строку, если условие не задано
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public string GetFieldCondition(string fieldName)
        {
            // The first rule whose field matches exactly (case-sensitive) wins; op "cn" with data
            // "abc" yields "cn|abc". If rules is null or nothing matches, the result is "".
            if (rules != null)
            foreach (var item in rules)
            {
                if (item.field==fieldName)
                {
                    return item.op+"|"+item.data;
                }
            }
            return "";
        }

        /// <summary>
        /// Same first-match lookup as GetFieldCondition, but it returns the rule itself, or null if
        /// nothing matches.
        /// </summary>
        public JqGridFilterRule GetFieldRule(string fieldName)
        {
            if (rules != null)
                foreach (var item in rules)
                {
                    if (item.field == fieldName)
                    {
                        return item;
                    }
                }
            return null;
        }

        /// <summary>
        /// Применяет фильтр к переданному объекту, возвращает отфильтрованный объект
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public List<T> FilterData<T>(List<T> data)
        {
            // With rules null, or with every rule skipped, the same list instance comes back.
            // Otherwise each Where(...).ToList() builds a new list, and the input list is not
            // changed.
            if (rules != null)
                
                foreach (var rule in rules)
                {
                    Type t = typeof(T);
                    
                    // GetProperty looks up a public property directly on T, matching the name
                    // case-sensitively; a dotted path is not resolved. The field must name such a
                    // property, and rule.data must be non-null, for the checks below to run.
                    PropertyInfo pinfo = t.GetProperty(rule.field);

                    

                    double differenceDouble=0;
                    // TryParse uses the current culture and leaves 0 on failure, so data "abc" on
                    // a numeric "le" rule keeps rows whose value is <= 0.
                    double.TryParse(rule.data, out differenceDouble);

                    // DateTime and DateTime? fields, and data equal to "null" in any case, skip
                    // the rule entirely, so such rules leave the list unchanged.
                    if ((pinfo.PropertyType == typeof(DateTime)) || (pinfo.PropertyType == typeof(DateTime?)) || (rule.data.ToLower() == "null"))
                        continue;

                    switch (rule.op)
                    {
                        case "bw":
                            //SQLLike
                            data=(data.AsQueryable().Where(parsingConfig, rule.field + " != null && " + rule.field + ".ToString().ToLower().StartsWith(@0)", rule.data.ToLower())).ToList();
                            break;
                        case "ew":
                            //SQLLike
                            data=(data.AsQueryable().Where(parsingConfig, rule.field + " != null && " + rule.field + ".ToString().ToLower().EndsWith(@0)", rule.data.ToLower())).ToList();
                            break;
                        case "cn":
                            data=(data.AsQueryable().Where(parsingConfig, rule.field + " != null && " + rule.field + ".ToString().ToLower().Contains(@0)", rule.data.ToLower())).ToList();
                            break;
                        case "bn":
                            //Not SQL Like
                            data=(data.AsQueryable().Where(parsingConfig, rule.field + " != null && !" + rule.field + ".ToString().ToLower().StartsWith(@0)", rule.data.ToLower())).ToList();
                            break;
                        case "en":
                            //Not SQL like
                            data=(data.AsQueryable().Where(parsingConfig, rule.field + " != null && !" + rule.field + ".ToString().ToLower().EndsWith(@0)", rule.data.ToLower())).ToList();
                            break;
                        case "nc":
                            //Not SQL like
                            data=(data.AsQueryable().Where(parsingConfig, rule.field + " != null && !" + rule.field + ".ToString().ToLower().Contains(@0)", rule.data.ToLower())).ToList();
                            break;
                        case "le":
                            // For a nullable type where IsNumeric holds, rows without a value are
                            // excluded, and the value is compared with the parsed double.
                            if (Nullable.GetUnderlyingType(pinfo.PropertyType) != null && pinfo.PropertyType.IsNumeric())
                            {
                                data = (data.AsQueryable().Where(parsingConfig, rule.field + ".HasValue && " + rule.field + ".Value <= @0", differenceDouble)).ToList();
                            }
                            else
                                if (pinfo.PropertyType.IsNumeric())
                                {
                                    // Non-nullable numeric fields are compared directly against
                                    // the parsed double.
                                    data = (data.AsQueryable().Where(parsingConfig, rule.field + " <= @0", differenceDouble)).ToList();
                                }
                                else
                                {
                                    // Any other type is compared against the raw data string.
                                    data = (data.AsQueryable().Where(parsingConfig, rule.field + " <= @0", rule.data)).ToList();
                                }
                            
                            break;
                        case "ge":
                            if (Nullable.GetUnderlyingType(pinfo.PropertyType) != null && pinfo.PropertyType.IsNumeric())
                            {
                                data = (data.AsQueryable().Where(parsingConfig, rule.field + ".HasValue && " + rule.field + ".Value >= @0", differenceDouble)).ToList();
                            }
                            else
                                if (pinfo.PropertyType.IsNumeric())
                                {
                                    data = (data.AsQueryable().Where(parsingConfig, rule.field + " >= @0", differenceDouble)).ToList();
                                }
                                else
                                {
                                    data = (data.AsQueryable().Where(parsingConfig, rule.field + " >= @0", rule.data)).ToList();
                                }

                            break;
                        case "eq":
                            if (Nullable.GetUnderlyingType(pinfo.PropertyType) != null && pinfo.PropertyType.IsNumeric())
                            {
                                data = (data.AsQueryable().Where(parsingConfig, rule.field + ".HasValue && " + rule.field + ".Value == @0", differenceDouble)).ToList();
                            }
                            else
                                if (pinfo.PropertyType.IsNumeric())
                                {
                                    data = (data.AsQueryable().Where(parsingConfig, rule.field + " == @0", differenceDouble)).ToList();
                                }
                                else if (Nullable.GetUnderlyingType(pinfo.PropertyType) != null && pinfo.PropertyType == typeof(bool?))
                                {
                                    // bool.Parse accepts "true" or "false" in any case; any other
                                    // text throws FormatException. Numeric types are checked
                                    // first, so only non-numeric fields get here.
                                    data = (data.AsQueryable().Where(parsingConfig, rule.field + ".HasValue && " + rule.field + ".Value == @0", bool.Parse(rule.data))).ToList();
                                }
                                else
                                    if (pinfo.PropertyType == typeof(bool))
                                    {
                                        data = (data.AsQueryable().Where(parsingConfig, rule.field + " == @0", bool.Parse(rule.data))).ToList();
                                    }
                                else
                                {
                                    data = (data.AsQueryable().Where(parsingConfig, rule.field + " == @0", rule.data)).ToList();
                                }
                            break;
                        case "ne":
                            if (Nullable.GetUnderlyingType(pinfo.PropertyType) != null && pinfo.PropertyType.IsNumeric())
                            {
                                data = (data.AsQueryable().Where(parsingConfig, rule.field + ".HasValue && " + rule.field + ".Value != @0", differenceDouble)).ToList();
                            }
                            else
                                if (pinfo.PropertyType.IsNumeric())
                                {
                                    data = (data.AsQueryable().Where(parsingConfig, rule.field + " != @0", differenceDouble)).ToList();
                                }
                                else
                                {
                                    data = (data.AsQueryable().Where(parsingConfig, rule.field + " != @0", rule.data)).ToList();
                                }
                            break;
                        case "nu":
                            // Keeps rows where the field is null or empty; the "nn" case below
                            // keeps the rest.
                            data=(data.AsQueryable().Where(parsingConfig, "string.IsNullOrEmpty(" + rule.field + ")")).ToList();
                            break;
                        case "nn":
                            data=(data.AsQueryable().Where(parsingConfig, "!string.IsNullOrEmpty(" + rule.field + ")")).ToList();
                            break;

                        case "lt":
                            if (Nullable.GetUnderlyingType(pinfo.PropertyType) != null && pinfo.PropertyType.IsNumeric())
                            {
                                data = (data.AsQueryable().Where(parsingConfig, rule.field + ".HasValue && " + rule.field + ".Value < @0", differenceDouble)).ToList();
                            }
                            else
                                if (pinfo.PropertyType.IsNumeric())
                                {
                                    data = (data.AsQueryable().Where(parsingConfig, rule.field + " < @0", differenceDouble)).ToList();
                                }
                                else
                                {
                                    data = (data.AsQueryable().Where(parsingConfig, rule.field + " < @0", rule.data)).ToList();
                                }

                            break;
                        case "gt":
                            if (Nullable.GetUnderlyingType(pinfo.PropertyType) != null && pinfo.PropertyType.IsNumeric())
                            {
                                data = (data.AsQueryable().Where(parsingConfig, rule.field + ".HasValue && " + rule.field + ".Value > @0", differenceDouble)).ToList();
                            }
                            else
                                if (pinfo.PropertyType.IsNumeric())
                                {
                                    data = (data.AsQueryable().Where(parsingConfig, rule.field + " > @0", differenceDouble)).ToList();
                                }
                                else
                                {
                                    data = (data.AsQueryable().Where(parsingConfig, rule.field + " > @0", rule.data)).ToList();
                                }

                            break;

                        // Unknown ops leave the list as it is.
                        default:
                            break;
                    }
                }

            return data;
        }
    }
    
    public class JqGridFilterRule
    {
        public string field { get; set; }
        public string op { get; set; }
        public string data { get; set; }

        public string GetDynamicLincExpression()
        {
            if (!IsMemberPath(this.field))
                return null;

            switch (op)
            {
                case "bw":
                    return this.field + ".StartsWith(@0)";
                case "bn":
                    return "!" + this.field + ".StartsWith(@0)";
                case "ew":
                    return this.field + ".EndsWith(@0)";
                case "en":
                    return "!" + this.field + ".EndsWith(@0)";
                case "cn":
                    return this.field + ".Contains(@0)";
                case "nc":
                    return "!" + this.field + ".Contains(@0)";
                case "eq":
                    // Dynamic LINQ reads a single = as equality here.
                    return this.field + "=@0";
                case "ne":
                    return this.field + "!=@0";
                case "lt":
                    return this.field + "<@0";
                case "le":
                    return this.field + "<=@0";
                case "gt":
                    return this.field + ">@0";
                case "ge":
                    return this.field + ">=@0";
                case "nu":
                    return "string.IsNullOrEmpty(" + this.field + ")";
                case "nn":
                    return "!string.IsNullOrEmpty(" + this.field + ")";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Accepts dotted identifier paths: each part must be non-empty, start with a letter or
        /// underscore, and contain only letters, digits or underscores. "Owner.Name" passes, while
        /// "a..b", "1x" and "x == 1" fail.
        /// </summary>
        private static bool IsMemberPath(string value)
        {
            if (string.IsNullOrEmpty(value))
                return false;
            foreach (var part in value.Split('.'))
            {
                // char.IsLetter accepts any Unicode letter, so Cyrillic names pass as well.
                if (part.Length == 0 || !(char.IsLetter(part[0]) || part[0] == '_'))
                    return false;
                foreach (char c in part)
                {
                    if (!char.IsLetterOrDigit(c) && c != '_')
                        return false;
                }
            }
            return true;
        }
    }
}
