/*
 * User profile form model whose field labels are looked up in the ReportViewer resources by their
 * Display names.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Reporting.WebUI.ReportViewer.ViewModels
{
    public class ProfileViewModel
    {
        /// <summary>
        /// The label is the Resources property named by Name, so renaming that resource key breaks
        /// the label.
        /// </summary>
        [Display(Name = "Lang", ResourceType = typeof(DRAREREX.Reporting.WebUI.ReportViewerResources.Resources))]
        public string Lang { get; set; }

        [Display(Name = "ShowTitlesOnVideo", ResourceType = typeof(DRAREREX.Reporting.WebUI.ReportViewerResources.Resources))]
        public bool ShowTitlesOnVideo { get; set; }

        [Display(Name = "Email", ResourceType = typeof(DRAREREX.Reporting.WebUI.ReportViewerResources.Resources))]
        public string Email { get; set; }
    }
}
