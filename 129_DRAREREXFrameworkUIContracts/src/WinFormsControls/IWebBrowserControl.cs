namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    using System;

    using DRAREREX.Framework.Utility;

    /// <summary>
    /// Embedded web browser. It shows either a URL or raw HTML, and reports clicks as strings.
    /// </summary>
    public interface IWebBrowserControl : IWinFormsControl, IDisposable
    {
        /// <summary>
        /// Gets a value indicating whether the control is empty or not.
        /// </summary>
        bool IsEmpty { get; }

        Uri Url { get; set; }

        /// <summary>
        /// Write-only. Replaces the page content with the given HTML.
        /// </summary>
        string Html { set; }

        /// <summary>
        /// Write-only path of the script that is loaded into the page.
        /// </summary>
        string ScriptPath { set; }

        /// <summary>
        /// True when the focused HTML element accepts text input, so key handling can be left to
        /// the page.
        /// </summary>
        bool CanActiveHtmlElementEditText();

        void NavigateBack();

        void NavigateForward();

        /// <summary>
        /// Raised on a click in the page, carrying a string from the page.
        /// </summary>
        event DataEventHandler<string> Click;

        event DataEventHandler<string> DoubleClick;
    }
}
