/*
 * Maps a WebEngine setting to a browser control instance, using the CEF control for every named
 * engine and the mock otherwise. Creation errors are logged and replaced by a mock, so every call
 * returns a new, non-null control.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;

namespace DRAREREX.Framework.UI.WinFormControls.WebBrowserControl
{
    public class WebBrowserCreator
    {
        private static readonly ILogger Log = BaseUtils.Logging.Log.WithContext<WebBrowserCreator>();

        /// <summary>
        /// Gecko and WEBKIT also get the CEF control; Unspecified and unknown values get the mock.
        /// </summary>
        public static IWebBrowserControl Create(WebEngine engine)
        {
            try
            {
                switch (engine)
                {
                    case WebEngine.CEF:
                        return new CefWebBrowserControl();
                    case WebEngine.Gecko:
                        return new CefWebBrowserControl();
                    case WebEngine.WEBKIT:
                        return new CefWebBrowserControl();
                    case WebEngine.Unspecified:
                    default:
                        return new MockWebBrowserControl();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Initializing WebBrowser failed. Was created mock browser.");
            }
            // The switch returns from inside the try, so this line is reached only after a
            // constructor has thrown.
            return new MockWebBrowserControl();
        }
    }
}
