using System;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Input check for the property it marks: the text must match ValidationExpression, or, with
    /// HostnameOrIp, be a host name or an IP address. ValidationMessage is the string resource shown
    /// when it fails; ControlValidationRequired makes the editor check each input. ChildPropertyName,
    /// where set, limits the check to the child properties whose names match it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ValidationAttribute : Attribute
    {
        public string ValidationExpression { get; set; }

        public string ValidationMessage { get; set; }

        public bool ControlValidationRequired { get; set; }

        public bool HostnameOrIp { get; set; }

        public string ChildPropertyName { get; set; }
    }
}
