using System;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// A rule that the value of the property it marks must keep. MessageToken is the string resource
    /// shown when the rule is broken; ObjectValidationRequired makes the rule part of the check of
    /// the whole object before it is saved, not only of the edited field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public abstract class RuleAttribute : Attribute
    {
        public string MessageToken { get; set; }

        public bool ObjectValidationRequired { get; set; }
    }

    /// <summary>The value must be set.</summary>
    public class RequiredRuleAttribute : RuleAttribute
    {
    }

    /// <summary>The text of the value has at most MaxLength characters.</summary>
    public class MaxLengthRuleAttribute : RuleAttribute
    {
        public int MaxLength { get; set; }
    }

    /// <summary>The value lies between Min and Max, both included.</summary>
    public class RangeRuleAttribute : RuleAttribute
    {
        public double Min { get; set; }

        public double Max { get; set; }
    }
}
