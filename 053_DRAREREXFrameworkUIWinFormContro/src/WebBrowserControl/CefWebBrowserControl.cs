/*
 * A ChromiumWebBrowser adapted to IWebBrowserControl. The first instance starts CEF for the
 * process: it picks a locale from the .pak files present, maps the application log level to a CEF
 * log severity, puts the CEF log and cache under the application log directory, and disables the
 * GPU. Every instance logs load errors and JavaScript messages. It asks the user whether to
 * continue after a certificate error and opens a save dialog for downloads. The event
 * subscriptions made in the constructor are removed again in Dispose.
 */
namespace DRAREREX.Framework.UI.WinFormControls.WebBrowserControl
{
  using System;
  using System.Globalization;
  using System.IO;
  using System.Net;
  using System.Windows.Forms;
  using DRAREREX.Framework.UI.Contracts.WinFormsControls;
  using DRAREREX.Framework.BaseUtils;
  using DRAREREX.Framework.BaseUtils.Logging;
  using DRAREREX.Framework.Utility;
  using DRAREREX.Framework.UI.LocalizableResources;
  using DRAREREX.Framework.UI.Utility;
  using CefSharp;
  using CefSharp.WinForms;
  using CefSharp.Handler;

  public class CefWebBrowserControl : ChromiumWebBrowser, IWebBrowserControl
  {
    public CefWebBrowserControl() : base()
    {
      // IsInitialized is nullable, so both "not set" and false lead to initialization. Once it
      // reports true, later instances skip this block.
      if (!Cef.IsInitialized.HasValue || !Cef.IsInitialized.Value)
      {
        CallHelper.AsyncMarshalToUiIfRequired(() =>
        {
          var settings = new CefSettings();

          // https://github.com/cefsharp/CefSharp/issues/1731#issuecomment-293465476
          const string localesPathName = "locales";
          string localesFolderPath = Path.Combine(PathUtility.AppBaseDirectory, localesPathName);
          if (Directory.Exists(localesFolderPath))
          {
            // The full culture name is tried first, then the two-letter language. For example,
            // with de-DE, locales/de-DE.pak is used if present, else de.pak. If neither file
            // exists, Locale is not set.
            if (File.Exists(Path.Combine(localesFolderPath, CultureInfo.CurrentCulture.Name + ".pak")))
            {
              settings.Locale = CultureInfo.CurrentCulture.Name;
            }
            else if (File.Exists(Path.Combine(localesFolderPath, CultureInfo.CurrentCulture.TwoLetterISOLanguageName + ".pak")))
            {
              settings.Locale = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            }
          }

          // DEBUG maps to Info, not Verbose. Any level not listed here falls to the default and
          // gets Verbose.
          settings.LogSeverity = Log.CurrentLogLevel switch
          {
            LogLevel.OFF => LogSeverity.Disable,
            LogLevel.DEBUG => LogSeverity.Info,
            LogLevel.INFO => LogSeverity.Info,
            LogLevel.WARN => LogSeverity.Warning,
            LogLevel.ERROR => LogSeverity.Error,
            _ => LogSeverity.Verbose
          };
          var logDirectoryPath = Log.CurrentLogDirectory;
          // The log file and cache share a CefSharp subfolder of the current application log
          // directory.
          settings.LogFile = Path.Combine(logDirectoryPath, "CefSharp\\CefBrowser.log");
          settings.CachePath = Path.Combine(logDirectoryPath, "CefSharp\\Cache");
          settings.CefCommandLineArgs.Add("disable-gpu");
          settings.CefCommandLineArgs.Add("disable-gpu-compositing");

          Cef.Initialize(settings);
        });
      }

      LoadError += cefWebBrowserControl_LoadError;
      JavascriptMessageReceived += cefWebBrowserControl_JavascriptMessageReceived;

      Dock = DockStyle.None;
      // The handler keeps this control so that certificate prompts can find the form that owns the
      // browser.
      RequestHandler = new CefRequestHandler(this);
      DownloadHandler = new CefDownloadHandler();
    }
		#region -- Overrides -----------------------------------------------------------------------
		protected override void Dispose(bool disposing)
		{
			LoadError -= cefWebBrowserControl_LoadError;
			JavascriptMessageReceived -= cefWebBrowserControl_JavascriptMessageReceived;

			// The base dispose runs at once, so the browser's native resources are released even
			// when the handle is destroyed right after this call.
			base.Dispose(disposing);
		}
    #endregion

    #region -- IWebBrowserControl ------------------------------------------------------------------

    /// <summary>
    /// Static, so the nested handler classes can log through the same logger.
    /// </summary>
    static readonly ILogger Log = BaseUtils.Logging.Log.WithContext<CefWebBrowserControl>();

    public class CefDownloadHandler : DownloadHandler
    {

      protected override bool OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
      {

        // The callback is used only while it is not disposed. The using block disposes it after
        // Continue.
        if (!callback.IsDisposed)
        {
          using (callback)
          {
            // Passing true asks CEF to show a save dialog that is filled in with the suggested
            // file name.
            callback.Continue(downloadItem.SuggestedFileName, true);
          }
        }

        return true;
      }

      protected override void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback)
      {
        // Progress updates are ignored; only completed downloads are logged, with their final
        // path.
        if (downloadItem.IsComplete)
        {
          Log.Info("Download complete: fullPath=" + downloadItem.FullPath);
        }
      }
    }
    public class CefRequestHandler : RequestHandler
    {
      private readonly IWebBrowserControl _owner;

      public CefRequestHandler(IWebBrowserControl owner)
      {
        _owner = owner;
      }
      protected override bool OnCertificateError(IWebBrowser browserControl, IBrowser browser, CefErrorCode errorCode, string requestUrl,
        ISslInfo sslInfo, IRequestCallback callback)
      {
        // Each certificate error is logged before the user is asked about it.
        Log.Error($@"On certificate error. ErrorCode={errorCode}, CertStatus={sslInfo.CertStatus}, RequestUrl: <{requestUrl}>");

        // Yes lets the request continue despite the certificate error; No cancels it. Returning
        // true tells CEF that the callback carries the decision.
        callback.Continue(DialogResult.Yes == ExtendedMessageBox.Show(
          _owner.Control.FindForm(),
          StringResources.WebBrowser_CertificateError_DescriptionFormat(requestUrl, errorCode, sslInfo.CertStatus),
          StringResources.WebBrowser_CertificateError,
          MessageBoxIcon.Exclamation,
          MessageBoxButtons.YesNo));

        return true;
      }
    }
    public event DataEventHandler<string> Click;
		public event DataEventHandler<string> DoubleClick;
		Control IWinFormsControl.Control { get { return this; } }
    /// <summary>
    /// Always false.
    /// </summary>
    public bool IsEmpty { get { return false; } }
    /// <summary>
    /// Null while Address is null; new Uri throws when Address is not an absolute URI.
    /// </summary>
    public Uri Url { get { return Address == null ? null : new Uri(Address); } set { Load(value.ToString()); } }
    /// <summary>
    /// Does nothing when there is no history to go back to; NavigateForward works the same way.
    /// </summary>
    public void NavigateBack()
    {
      if (CanGoBack)
      {
        this.Back();
      }
    }
    public void NavigateForward()
    {
      if (CanGoForward)
      {
        this.Forward();
      }
    }
    public string Html { set { this.LoadHtml(value, "http://" + IPAddress.Loopback.ToString() + "/"); } }
    public string ScriptPath { get; set; }
    /// <summary>
    /// Always false.
    /// </summary>
    public bool CanActiveHtmlElementEditText() { return false; }
    #endregion

    /// <summary>
    /// JavaScript messages are only written to the debug log.
    /// </summary>
    private void cefWebBrowserControl_JavascriptMessageReceived(object sender, JavascriptMessageReceivedEventArgs e)
    {
      Log.Debug($@"JS message: {e.Message}");
    }
    private void cefWebBrowserControl_LoadError(object sender, LoadErrorEventArgs e)
    {
      Log.Error($@"Load error: ErrorCode={e.ErrorCode}, ErrorText={e.ErrorText}, FailedUrl: <{e.FailedUrl}>");
    }
  }
}
