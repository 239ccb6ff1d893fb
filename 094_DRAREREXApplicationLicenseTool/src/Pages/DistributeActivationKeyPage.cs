using DRAREREX.Framework.UI.WinFormControls.LicenseTool;

namespace DRAREREX.Application.LicenseTool.Pages
{
    /// <summary>
    /// Wizard page of the key-distribution step (DistributeActivationKeyState): the page shows the
    /// state's description only; Next hands the key to the domain.
    /// </summary>
    public class DistributeActivationKeyPage : BasePage
    {
        public DistributeActivationKeyPage()
        {
            Name = "DistributeActivationKeyPage";
            Size = new System.Drawing.Size(476, 122);
        }
    }
}
