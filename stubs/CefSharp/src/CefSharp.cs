// Stand-in for CefSharp (CefSharp, CefSharp.Core, CefSharp.WinForms), the Chromium browser for WinForms, whose native
// CEF runtime can't be had here: the members 053's CefWebBrowserControl calls. No page is rendered: the control
// keeps the address it was sent to (and its history), and draws it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CefSharp
{
    public enum LogSeverity { Default, Verbose, Info, Warning, Error, Fatal, Disable = 99 }

    public enum CefErrorCode { None = 0, Failed = -2, Aborted = -3 }

    public enum CertStatus { None = 0 }

    public class CommandLineArgDictionary : Dictionary<string, string>
    {
        public void Add(string key) { this[key] = string.Empty; }
    }

    public class CefSettings
    {
        public string Locale { get; set; }
        public LogSeverity LogSeverity { get; set; }
        public string LogFile { get; set; }
        public string CachePath { get; set; }
        public CommandLineArgDictionary CefCommandLineArgs { get; } = new CommandLineArgDictionary();
    }

    public static class Cef
    {
        public static bool? IsInitialized { get; private set; }

        public static bool Initialize(CefSettings settings)
        {
            IsInitialized = true;
            return true;
        }
    }

    public interface IWebBrowser
    {
        string Address { get; }
        bool CanGoBack { get; }
        bool CanGoForward { get; }
        void Load(string url);
    }

    public interface IBrowser { }

    public interface ISslInfo { CertStatus CertStatus { get; } }

    public interface IRequestCallback : IDisposable { void Continue(bool allow); }

    public interface IBeforeDownloadCallback : IDisposable
    {
        bool IsDisposed { get; }
        void Continue(string downloadPath, bool showDialog);
    }

    public interface IDownloadItemCallback : IDisposable { }

    public class DownloadItem
    {
        public string SuggestedFileName { get; set; }
        public bool IsComplete { get; set; }
        public string FullPath { get; set; }
    }

    public class LoadErrorEventArgs : EventArgs
    {
        public CefErrorCode ErrorCode { get; set; }
        public string ErrorText { get; set; }
        public string FailedUrl { get; set; }
    }

    public class JavascriptMessageReceivedEventArgs : EventArgs
    {
        public object Message { get; set; }
    }

    public static class WebBrowserExtensions
    {
        public static void Back(this IWebBrowser browser) { ((WinForms.ChromiumWebBrowser)browser).GoBack(); }

        public static void Forward(this IWebBrowser browser) { ((WinForms.ChromiumWebBrowser)browser).GoForward(); }

        public static void LoadHtml(this IWebBrowser browser, string html, string url) { browser.Load(url); }
    }
}

namespace CefSharp.Handler
{
    public class DownloadHandler
    {
        protected virtual bool OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback) { return false; }

        protected virtual void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback) { }
    }

    public class RequestHandler
    {
        protected virtual bool OnCertificateError(IWebBrowser chromiumWebBrowser, IBrowser browser, CefErrorCode errorCode, string requestUrl, ISslInfo sslInfo, IRequestCallback callback) { return false; }
    }
}

namespace CefSharp.WinForms
{
    using CefSharp.Handler;

    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private readonly List<string> _history = new List<string>();
        private int _current = -1;

        public event EventHandler<LoadErrorEventArgs> LoadError;
        public event EventHandler<JavascriptMessageReceivedEventArgs> JavascriptMessageReceived;

        public RequestHandler RequestHandler { get; set; }
        public DownloadHandler DownloadHandler { get; set; }

        public string Address { get { return _current < 0 ? null : _history[_current]; } }
        public bool CanGoBack { get { return _current > 0; } }
        public bool CanGoForward { get { return _current < _history.Count - 1; } }

        public void Load(string url)
        {
            _history.RemoveRange(_current + 1, _history.Count - _current - 1);
            _history.Add(url);
            _current++;
            Invalidate();
        }

        internal void GoBack() { if (CanGoBack) { _current--; Invalidate(); } }
        internal void GoForward() { if (CanGoForward) { _current++; Invalidate(); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Address ?? string.Empty, Font, ClientRectangle, ForeColor, TextFormatFlags.WordBreak);
        }
    }
}
