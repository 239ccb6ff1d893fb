/*
 * Hosts a Chromium browser as a WinForms control behind IWebBrowserControl. The first instance in
 * the process configures and starts CEF with high-DPI support, a locale, verbose logging, and a
 * log file and cache under the application's log directory. Later instances skip that step because
 * Cef.IsInitialized is already true. Every instance sends load errors, console messages and
 * JavaScript messages to the application log. It also installs a request handler that asks the
 * user whether to continue past a certificate error.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Windows.Forms;
using CefSharp;
using CefSharp.Handler;
using CefSharp.WinForms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls
{
    public class CefWebBrowserControl : ChromiumWebBrowser, IWebBrowserControl
    {
        public CefWebBrowserControl()
        {
            if (!Cef.IsInitialized)
            {
                // The setup is run through CallHelper.AsyncInvoke and the constructor blocks on
                // Wait, so Cef.Initialize has finished with these settings before this control
                // goes on.
                CallHelper.AsyncInvoke(() =>
                {
                    Cef.EnableHighDPISupport();

                    CefSettings settings = new CefSettings();

                    string localesDirectory = Path.Combine(PathUtility.AppBaseDirectory, "locales");

                    if (Directory.Exists(localesDirectory))
                    {
                        // An exact culture pack such as ru-RU.pak is preferred, then a
                        // language-only pack such as ru.pak. If neither file exists, or the
                        // locales folder is absent, Locale stays unset.
                        if (File.Exists(Path.Combine(localesDirectory, CultureInfo.CurrentCulture.Name + ".pak")))
                        {
                            settings.Locale = CultureInfo.CurrentCulture.Name;
                        }
                        else if (File.Exists(Path.Combine(localesDirectory, CultureInfo.CurrentCulture.TwoLetterISOLanguageName + ".pak")))
                        {
                            settings.Locale = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
                        }
                    }

                    settings.LogSeverity = LogSeverity.Verbose;

                    // Both the CEF log file and the cache go into a CefSharp subfolder of the
                    // current Log4Net log directory.
                    string currentLogDirectory = Log.Logger.As<Log4NetLogger>().CurrentLogDirectory;

                    settings.LogFile = Path.Combine(currentLogDirectory, "CefSharp\\CefBrowser.log");
                    settings.CachePath = Path.Combine(currentLogDirectory, "CefSharp\\Cache");

                    Cef.Initialize(settings);
                }).Wait();
            }

            this.LoadError += this.cefWebBrowserControl_LoadError;
            this.ConsoleMessage += this.сefWebBrowserControl_ConsoleMessage;
            this.Dock = DockStyle.None;

            // The handler keeps a reference to this control so certificate prompts can be parented
            // to the form that contains it.
            this.RequestHandler = new CefRequestHandler(this);

            JavascriptMessageReceived += this.cefWebBrowserControl_JavascriptMessageReceived;
        }

        public bool IsEmpty
        {
            get { return false; }
        }

        private void cefWebBrowserControl_JavascriptMessageReceived(object sender, JavascriptMessageReceivedEventArgs e)
        {
            Log.Debug("[CefWebBrowserControl]: JS message: {0}", e.Message);
        }

        private void сefWebBrowserControl_ConsoleMessage(object sender, ConsoleMessageEventArgs e)
        {
            // Error and Fatal both map to Log.Error, and Verbose maps to Log.Debug. Any other
            // level falls through the switch and is not logged.
            switch (e.Level)
            {
                case LogSeverity.Error:
                case LogSeverity.Fatal:
                    Log.Error("[CefWebBrowserControl]: {0}", e.Message);
                    break;
                case LogSeverity.Warning:
                    Log.Warn("[CefWebBrowserControl]: {0}", e.Message);
                    break;
                case LogSeverity.Info:
                    Log.Info("[CefWebBrowserControl]: {0}", e.Message);
                    break;
                case LogSeverity.Verbose:
                    Log.Debug("[CefWebBrowserControl]: {0}", e.Message);
                    break;
            }
        }

        private void cefWebBrowserControl_LoadError(object sender, LoadErrorEventArgs e)
        {
            Log.Warn(string.Format("[CefWebBrowserControl]: Can't load: {0}, {1}", e.ErrorCode, e.ErrorText));
        }

        public event DataEventHandler<string> Click;

        public event DataEventHandler<string> DoubleClick;

        #region IWebBrowserControl Members

        System.Windows.Forms.Control IWinFormsControl.Control
        {
            get { return this; }
        }

        public Uri Url
        {
            get
            {
                // A null Address yields null. Otherwise the string is parsed with new Uri, which
                // throws for text that is not an absolute URI.
                return this.Address == null ? null : new Uri(this.Address);
            }

            set
            {
                this.Load(value.ToString());
            }
        }

        public void NavigateBack()
        {
            if (this.CanGoBack)
                this.Back();
        }

        public void NavigateForward()
        {
            if (this.CanGoForward)
                this.Forward();
        }

        public string Html
        {
            set
            {
                this.LoadHtml(value, "http://" + IPAddress.Loopback.ToString() + "/");
            }
        }

        public string ScriptPath { get; set; }

        /// <summary>
        /// Нельзя понять, есть ли какой активный элемент.
        /// </summary>
        public bool CanActiveHtmlElementEditText()
        {
            return false;
        }

#endregion

        /// <summary>
        /// Request handler whose only override is the certificate-error prompt; every other request
        /// event keeps the base RequestHandler behaviour.
        /// </summary>
        public class CefRequestHandler : RequestHandler
        {
            private readonly IWebBrowserControl _owner;


            public CefRequestHandler(IWebBrowserControl owner)
            {
                this._owner = owner;
            }

            protected override bool OnCertificateError(IWebBrowser browserControl, IBrowser browser, CefErrorCode errorCode, string requestUrl, ISslInfo sslInfo, IRequestCallback callback)
            {
                // Yes continues the request despite the certificate problem and No cancels it. The
                // message box is modal over the owner's form.
                callback.Continue(DialogResult.Yes == ExtendedMessageBox.Show(this._owner.Control.FindForm(),
                    StringResources.WebBrowser_CertificateError_DescriptionFormat(requestUrl, errorCode, sslInfo.CertStatus),
                    StringResources.WebBrowser_CertificateError,
                    MessageBoxIcon.Warning, MessageBoxButtons.YesNo));
                // Returning true tells CEF that the callback is handled here, so the request waits
                // for Continue instead of being decided by default.
                return true;
            }
        }
    }
}
