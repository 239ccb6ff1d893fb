/*
 * Class-level metadata for a report: an identifier, a name, an access key, flags, and a display
 * name localized from the "Menu" section.
 */
using System;
using DRAREREX.Localization;
namespace DRAREREX.Reporting.Plugin.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ReportMetadataAttribute : Attribute
    {
        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Setting Name also derives DisplayName from it. Assigning DisplayName directly
                // afterwards replaces the derived value.
                DisplayName = SharpShooterMultiLanguage.GetInstance().GetString("Menu", value);
                _name = value;
            }
        }
        public string Guid { get; set; }
        public string DisplayName { get; set; }
        public string AccessKey { get; set; }
        public bool NoActiveIfAccexxKeyEnable { get; set; }
        public bool NoSheduler { get; set; }
        /// <summary>
        /// The resource class whose string properties give the report's display name.
        /// </summary>
        public Type ResourceType { get; set; }
    }
}
