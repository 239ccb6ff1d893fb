/*
 * Provides an IWebBrowserControl that renders no page: it reports itself empty, refuses text
 * editing, ignores navigation and only stores Url, Html and ScriptPath. WebBrowserCreator returns
 * it for unspecified or unknown engines and when creating the CEF control throws.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.WebBrowserControl
{
    public class MockWebBrowserControl : Control, IWebBrowserControl
    {
        #region IWebBrowserControl
        public event DataEventHandler<string> Click;
        public event DataEventHandler<string> DoubleClick;

        #endregion
        #region IWinFormsControl Members

        /// <summary>
        /// The explicit implementation hands out the control itself for hosting.
        /// </summary>
        Control IWinFormsControl.Control
        {
            get
            {
                return this;
            }
        }

        #endregion

        public bool IsEmpty { get { return true; } }

        public Uri Url { get; set; }
        public string Html { get; set; }
        public string ScriptPath { get; set; }

        public bool CanActiveHtmlElementEditText()
        {
            return false;
        }

        public void NavigateBack()
        {
            
        }

        public void NavigateForward()
        {
        }
    }
}
