/*
 * Hosts a Gecko browser as a WinForms control behind IWebBrowserControl and can run an IronPython
 * script when the user clicks page content. The first instance initializes XPCOM and sets
 * certificate preferences. Every instance logs navigation, progress and console events and prompts
 * the user on certain certificate errors. On a DOM click or double click, the control walks up
 * from the clicked element to the nearest element carrying a data-json attribute. It then runs the
 * file at ScriptPath with that JSON, using one Python engine per control that Dispose shuts down.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Gecko;
using Gecko.Events;
using IronPython.Hosting;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using Microsoft.Scripting.Hosting;

namespace DRAREREX.Framework.UI.WinFormControls
{
    public class GeckoWebBrowserControl : GeckoWebBrowser, IWebBrowserControl
    {
        private ScriptEngine _engine;
        public GeckoWebBrowserControl()
        {
            if (!Xpcom.IsInitialized)
            {
                Xpcom.Initialize("Firefox");

                // These preferences are set only by the instance that initializes XPCOM. They let
                // Gecko use the operating system's root certificates.
                GeckoPreferences.User["security.enterprise_roots.enabled"] = true;
                GeckoPreferences.User["security.enterprise_roots.auto-enabled"] = true;
            }

            this.DomDoubleClick += this.geckoWebBrowserControl_DomDoubleClick;
            this.DomClick += this.geckoWebBrowserControl_DomClick;
            this.NavigationError += this.geckoWebBrowserControl_NavigationError;
            this.ConsoleMessage += this.geckoWebBrowserControl_ConsoleMessage;
            this.NSSError += this.geckoWebBrowserControl_NSSError;
            this.ProgressChanged += this.geckoWebBrowserControl_ProgressChanged;
            this.Navigating += this.geckoWebBrowserControl_Navigating;
            this.Navigated += this.geckoWebBrowserControl_Navigated;

            // LightweightScopes is passed as an engine option. The engine and its runtime are
            // shared by every script this control runs.
            _engine = Python.CreateEngine(new Dictionary<string, object> { { "LightweightScopes", true } });
        }

        public bool IsEmpty
        {
            get { return false; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this._engine?.Runtime?.Shutdown();
                this._engine = null;
            }
            base.Dispose(disposing);
        }



        public event DataEventHandler<string> Click;

        public event DataEventHandler<string> DoubleClick;

        private void geckoWebBrowserControl_ProgressChanged(object sender, GeckoProgressEventArgs e)
        {
            Log.Debug("[GeckoWebBrowserControl]: progress {0}", e.CurrentProgress);
        }

        private void geckoWebBrowserControl_Navigated(object sender, GeckoNavigatedEventArgs e)
        {
            Log.Debug("[GeckoWebBrowserControl] Navigated");
        }

        private void geckoWebBrowserControl_Navigating(object sender, GeckoNavigatingEventArgs e)
        {
            Log.Debug("[GeckoWebBrowserControl] Navigating");
        }

        private void geckoWebBrowserControl_NSSError(object sender, GeckoNSSErrorEventArgs e)
        {
            Log.Warn("[GeckoWebBrowserControl]: NSS error: {0}", e.Message);

            // Only these NSS error codes lead to a prompt, and they are marked handled whatever
            // the user answers. Other codes keep Gecko's default handling.
            if (e.ErrorCode == -8179 ||
                e.ErrorCode == -8172 ||
                e.ErrorCode == -8077 ||
                e.ErrorCode == -8171 ||
                e.ErrorCode == -8181 ||
                e.ErrorCode == -8162)
            {
                if (DialogResult.Yes == ExtendedMessageBox.Show(this.FindForm(),
                    StringResources.WebBrowser_CertificateError_DescriptionFormat(e.Uri, e.ErrorCode, e.StatusCode),
                    StringResources.WebBrowser_CertificateError,
                    MessageBoxIcon.Warning, MessageBoxButtons.YesNo))
                {
                    // On Yes, an override covering mismatch, untrusted and time problems is stored
                    // for this URI and certificate. The page is then requested again so the
                    // override applies.
                    CertOverrideService.GetService().RememberValidityOverride(e.Uri, e.Certificate, CertOverride.MISMATCH | CertOverride.UNTRUSTED | CertOverride.TIME, true);
                    this.Navigate(e.Uri.AbsoluteUri);
                }

                e.Handled = true;
            }
        }

        private void geckoWebBrowserControl_ConsoleMessage(object sender, ConsoleMessageEventArgs e)
        {
            Log.Debug("[GeckoWebBrowserControl]: {0}", e.Message);
        }

        private void geckoWebBrowserControl_NavigationError(object sender, GeckoNavigationErrorEventArgs e)
        {
            Log.Warn("[GeckoWebBrowserControl]: Can't navigate: {0}", e.ErrorCode);
        }

        private void geckoWebBrowserControl_DomDoubleClick(object sender, DomMouseEventArgs e)
        {
            GeckoElement elem = e.Target.CastToGeckoElement();
            // The event is raised with the result of parse, which is an empty string on every
            // path; the script's results only reach the log.
            CallHelper.Call(this, this.DoubleClick, parse(elem));
        }

        private void geckoWebBrowserControl_DomClick(object sender, DomMouseEventArgs e)
        {
            GeckoElement elem = e.Target.CastToGeckoElement();
            CallHelper.Call(this, this.Click, parse(elem));
        }

        private string parse(GeckoElement elem)
        {
            if (string.IsNullOrEmpty(this.ScriptPath))
            {
                return string.Empty;
            }

            // The loop climbs ParentElement until it finds a data-json attribute, reaches a
            // non-HTML element, or runs out of parents (a null fails the is test). At most one
            // script runs per click.
            while (elem is GeckoHtmlElement)
            {
                if (elem.HasAttribute("data-json"))
                {

                    MemoryStream outStream = new MemoryStream();
                    StringWriter outTxtWriter = new StringWriter();
                    // The shared runtime's output and error are redirected to new writers on each
                    // matching click, so the log entry below reports what was written after this
                    // redirection.
                    this._engine.Runtime.IO.SetOutput(outStream, outTxtWriter);
                    MemoryStream errStream = new MemoryStream();
                    StringWriter errTxtWriter = new StringWriter();
                    this._engine.Runtime.IO.SetErrorOutput(errStream, errTxtWriter);

                    // The script sees the raw attribute text as the variable jsonData in a fresh
                    // scope.
                    var scope = this._engine.CreateScope(new Dictionary<string, object> { { "jsonData", elem.GetAttribute("data-json") } });

                    // The script is handed to CallHelper.AsyncInvoke with TaskScheduler.Default,
                    // and parse does not wait on it. Exceptions are logged rather than rethrown,
                    // and the captured output is logged after the run either way.
                    CallHelper.AsyncInvoke(() =>
                    {
                        try
                        {
                            this._engine.ExecuteFile(this.ScriptPath, scope);
                        }
                        catch (Exception e)
                        {
                            Log.Error("[GeckoWebBrowserControl] ExecuteFile exception: {0}", e);
                        }
                        Log.Info("[GeckoWebBrowserControl] ExecuteFile. Output: {0} Error: {1}", outTxtWriter.ToString(), errTxtWriter.ToString());
                    }, CancellationToken.None, TaskScheduler.Default);

                    break;
                }
                else
                {
                    elem = elem.ParentElement;
                }
            }

            return string.Empty;
        }
        #region IWebBrowserControl Members

        Control IWinFormsControl.Control
        {
            get { return this; }
        }

        public Uri Url
        {
            get
            {
                return base.Url;
            }

            set
            {
                this.Navigate(value.ToString());
            }
        }

        public string Html
        {
            set
            {
                this.LoadHtml(value);
            }
        }

        public string ScriptPath { get; set; }

        public bool CanActiveHtmlElementEditText()
        {
            // The focused element's lower-cased tag is checked against the editable tags. A
            // missing document, element or tag becomes "unknown" and yields false.
            return new[] { "textarea", "select", "input" }.Contains(this.Document?.ActiveElement?.TagName?.ToLower() ?? "unknown");
        }

        public void NavigateBack()
        {
            this.GoBack();
        }

        public void NavigateForward()
        {
            this.GoForward();
        }

        #endregion
    }
}
