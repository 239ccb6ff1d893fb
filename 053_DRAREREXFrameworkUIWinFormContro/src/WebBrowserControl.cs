using System;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.WebBrowserControl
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

        #region Implementation of IWebBrowserControl
        /// <summary>
        /// Declared for the interface; the page's clicks are not reported (as with the other engines' controls).
        /// </summary>
        public new event DataEventHandler<string> Click;

        public new event DataEventHandler<string> DoubleClick;

        public bool IsEmpty { get { return Document?.Body == null; } }

        public string Html { set { DocumentText = value; } }

        /// <summary>
        /// Stored only; this engine runs no script on clicks.
        /// </summary>
        public string ScriptPath { get; set; }

        public bool CanActiveHtmlElementEditText()
        {
            return new[] { "textarea", "select", "input" }.Contains(Document?.ActiveElement?.TagName?.ToLower() ?? "unknown");
        }

        public void NavigateBack()
        {
            // Skipped when the history has no entry in that direction.
            if (CanGoBack)
            {
                GoBack();
            }
        }

        public void NavigateForward()
        {
            if (CanGoForward)
            {
                GoForward();
            }
        }
        #endregion

        #region Implementation of IWinFormsControl
        System.Windows.Forms.Control IWinFormsControl.Control { get { return this; } }
        #endregion
    }
}
