using DRAREREX.Localization;

namespace DRAREREX.Reporting.Plugin.Templating
{
    /// <summary>
    /// A list of check boxes; boxes of one GroupName are shown together. ErrorMessage is the text shown when none
    /// is checked, given as a localization section and key.
    /// </summary>
    public class CheckListBoxAttribute : PropertyEditorAttribute
    {
        public CheckListBoxAttribute()
            : base("CheckListBox")
        {
        }

        public CheckListBoxAttribute(string localizationSection, string errorMessageKey)
            : this()
        {
            ErrorMessage = SharpShooterMultiLanguage.GetInstance().GetString(localizationSection, errorMessageKey);
        }

        public string GroupName { get; set; }

        public string ErrorMessage { get; private set; }
    }
}
