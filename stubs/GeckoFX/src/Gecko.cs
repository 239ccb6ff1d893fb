// Stand-in for GeckoFX (Geckofx-Core, Geckofx-Winforms), the Gecko browser for WinForms, whose native Firefox runtime
// can't be had here: the members 053's GeckoWebBrowserControl calls. No page is rendered: the control keeps the address
// or HTML it was sent (and its history), and draws it; it raises none of its events.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Gecko.Events;

namespace Gecko
{
    public static class Xpcom
    {
        public static bool IsInitialized { get; private set; }

        public static void Initialize(string binDirectory)
        {
            IsInitialized = true;
        }
    }

    public class GeckoPreferences
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public static GeckoPreferences User { get; } = new GeckoPreferences();

        public object this[string name]
        {
            get { return _values.TryGetValue(name, out var value) ? value : null; }
            set { _values[name] = value; }
        }
    }

    public class GeckoElement
    {
        private readonly Dictionary<string, string> _attributes = new Dictionary<string, string>();

        public string TagName { get; set; }

        public GeckoElement ParentElement { get; set; }

        public bool HasAttribute(string name) { return _attributes.ContainsKey(name); }

        public string GetAttribute(string name) { return _attributes.TryGetValue(name, out var value) ? value : null; }
    }

    public class GeckoHtmlElement : GeckoElement
    {
    }

    public class GeckoDocument
    {
        public GeckoElement ActiveElement { get; set; }
    }

    public class DomEventTarget
    {
        private readonly GeckoElement _element;

        public DomEventTarget(GeckoElement element) { _element = element; }

        public GeckoElement CastToGeckoElement() { return _element; }
    }

    public class DomMouseEventArgs : EventArgs
    {
        public DomEventTarget Target { get; set; }
    }

    public class ConsoleMessageEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Certificate
    {
    }

    [Flags]
    public enum CertOverride { MISMATCH = 2, UNTRUSTED = 1, TIME = 4 }

    public class CertOverrideService
    {
        private static readonly CertOverrideService _service = new CertOverrideService();
        private readonly HashSet<string> _overrides = new HashSet<string>();

        public static CertOverrideService GetService() { return _service; }

        public void RememberValidityOverride(Uri uri, Certificate certificate, CertOverride flags, bool temporary)
        {
            _overrides.Add(uri.Host);
        }
    }

    public class GeckoWebBrowser : Control
    {
        private readonly List<string> _history = new List<string>();
        private int _current = -1;

        public event EventHandler<DomMouseEventArgs> DomClick;
        public event EventHandler<DomMouseEventArgs> DomDoubleClick;
        public event EventHandler<GeckoNavigationErrorEventArgs> NavigationError;
        public event EventHandler<ConsoleMessageEventArgs> ConsoleMessage;
        public event EventHandler<GeckoNSSErrorEventArgs> NSSError;
        public event EventHandler<GeckoProgressEventArgs> ProgressChanged;
        public event EventHandler<GeckoNavigatingEventArgs> Navigating;
        public event EventHandler<GeckoNavigatedEventArgs> Navigated;

        public GeckoDocument Document { get; } = new GeckoDocument();

        public Uri Url { get { return _current < 0 ? null : new Uri(_history[_current]); } }

        public bool CanGoBack { get { return _current > 0; } }

        public bool CanGoForward { get { return _current < _history.Count - 1; } }

        public void Navigate(string url)
        {
            _history.RemoveRange(_current + 1, _history.Count - _current - 1);
            _history.Add(url);
            _current++;
            Invalidate();
        }

        public void LoadHtml(string html)
        {
            Navigate("about:blank");
            Text = html;
        }

        public void GoBack() { if (CanGoBack) { _current--; Invalidate(); } }

        public void GoForward() { if (CanGoForward) { _current++; Invalidate(); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Url?.ToString() ?? string.Empty, Font, ClientRectangle, ForeColor, TextFormatFlags.WordBreak);
        }
    }
}

namespace Gecko.Events
{
    public class GeckoNavigationErrorEventArgs : EventArgs
    {
        public int ErrorCode { get; set; }
    }

    public class GeckoNSSErrorEventArgs : EventArgs
    {
        public string Message { get; set; }
        public int ErrorCode { get; set; }
        public int StatusCode { get; set; }
        public Uri Uri { get; set; }
        public Certificate Certificate { get; set; }
        public bool Handled { get; set; }
    }

    public class GeckoProgressEventArgs : EventArgs
    {
        public long CurrentProgress { get; set; }
    }

    public class GeckoNavigatingEventArgs : EventArgs
    {
    }

    public class GeckoNavigatedEventArgs : EventArgs
    {
    }
}
