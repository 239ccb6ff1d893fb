using DRAREREX.Framework.UI.Contracts.WinFormsControls;

namespace DRAREREX.Framework.UI.WinFormControls
{
    public class WebBrowserControl : System.Windows.Forms.WebBrowser, IWebBrowserControl
    {
        /// <summary>
        /// Script error suppression is fixed when the control is constructed.
        /// </summary>
        public WebBrowserControl(bool scriptErrorsSuppressed)
        {
            ScriptErrorsSuppressed = scriptErrorsSuppressed;
        }

        #region Implementation of IWinFormsControl
        System.Windows.Forms.Control IWinFormsControl.Control { get { return this; } }
        #endregion
    }
}
