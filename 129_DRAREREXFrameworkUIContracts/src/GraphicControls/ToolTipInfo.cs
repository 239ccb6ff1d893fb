using System;
using System.Drawing;

using DRAREREX.Framework.Utility;

using ArgumentException = System.ArgumentException;
using ArgumentNullException = System.ArgumentNullException;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
	/// <summary>
	/// Tool tip settings
	/// </summary>
	public class ToolTipInfo
	{
		/// <summary>
		/// Delay before show tool tip
		/// </summary>
		public int InitialDelay { get; set; }

		/// <summary>
		/// The tool tip display time
		/// </summary>
		public int ShowTime { get; set; }

		/// <summary>
		/// Delay before hide tool tip
		/// </summary>
		public int HideDelay { get; set; }

		/// <summary>
		/// The event is generated when the tool tip changes
		/// </summary>
		public event EventHandler ToolTipChanged;

		/// <summary>
		/// The event is generated when tool tip is requested.
		/// </summary>
		public event ToolTipRequestEventHandler ToolTipRequested;

		private string _text;

		/// <summary>
		/// The text to tooltip
		/// </summary>
		public string Text
		{
			get
			{
				return _text;
			}
		    set
		    {
		        // Only a real change raises ToolTipChanged. The string comparison is ordinal, and
		        // null is accepted and stored.
		        if (_text == value) return;
		        _text = value;
                onTooltipChanged();
		    }
		}

		private string _title;

		/// <summary>
		/// The title tooltip
		/// </summary>
		public string Title
		{
			get
			{
				return _title;
			}
		    set
		    {
		        // Same rule as Text: an unchanged value raises nothing.
		        if (_title == value) return;
		        _title = value;
                onTooltipChanged();
		    }
		}

		/// <summary>
		/// Catch all <see cref="ToolTipRequested"/> events. If None event handlers, the tool tips must be generated manually.
		/// </summary>
		public bool ForceCatch { get; set; }

		/// <summary>
		/// Defines whether tooltips were forcibly catch, has callbacks or has constant text/title
		/// </summary>
		public bool IsEnabled
		{
			get
			{
				// A registered handler counts as enabling even if it leaves the request empty.
				return ForceCatch || ToolTipRequested != null || !string.IsNullOrEmpty(Title) || !string.IsNullOrEmpty(Text);
			}
		}
        public ToolTipInfo() {
			InitialDelay = 500;
			ShowTime = 5000;
			HideDelay = 100;
			// Text and title start empty rather than null, so an unset tooltip yields empty
			// strings.
			_text = string.Empty;
			_title = string.Empty;
        }
        /// <summary>
        /// Gets title and text of tool tip
        /// </summary>
        /// <param name="mouseLocation">
        /// Mouse location
        /// </param>
        public Tuple<string, string> GetTitleAndText(Point mouseLocation)
        {
            var e = new ToolTipRequestEventArgs { Location = mouseLocation };

            // All handlers share one args object, so the last one to set Title or Text wins.
            if (ToolTipRequested != null)
                ToolTipRequested(this, e);

            // Only null falls back to the stored values. A handler that sets an empty string hides
            // the stored one.
            return Tuple.Create(e.Title ?? Title, e.Text ?? Text);
        }
		/// <summary>
		/// Notify the listener of tooltip changes
		/// </summary>
		private void onTooltipChanged()
		{
			CallHelper.Call(this, ToolTipChanged);
		}
	}

	
}
