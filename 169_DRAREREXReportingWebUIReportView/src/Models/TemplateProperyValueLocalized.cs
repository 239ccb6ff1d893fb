using DRAREREX.DbUtility.Entities;
using DRAREREX.Reporting.WebUI.ReportViewerResources;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Models
{
    /// <summary>
    /// Pairs each stored template setting with its display form: value passed through unchanged,
    /// name translated for the user.
    /// </summary>
    public class TemplateProperyValueLocalized
    {
        #region Public methods

        public static string LocalizedValue(TemplateProperyValue x)
        {
            return x.Value;
        }

        public string LocalizedName(TemplateProperyValue x)
        {
            // Translation goes through the shared LocalizationHelper resources, keyed by the
            // stored name.
            return LocalizationHelper.GetLocalizedName(x.Name);
        }

        #endregion
    }
}
