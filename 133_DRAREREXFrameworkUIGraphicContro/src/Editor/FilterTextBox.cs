/*
 * Combines an inner text box and a "clear" button into one filter input, placed by spring-layout
 * constraints. Every text change shows the clear button only while the raw text is non-empty and
 * raises FilterTextChanged. Clicking the button focuses the text box and empties it, which in turn
 * hides the button through the same TextChanged handler. Focus requests and key presses on the
 * widget are passed to or from the inner text box.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Editor;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using static DRAREREX.Framework.UI.LocalizableResources.StringResources;

#pragma warning disable 1591 // Missing XML comment for publicly visible type or member

namespace DRAREREX.Framework.UI.GraphicControls.Editor
{
	using TextBox = DRAREREX.Framework.UI.GraphicControls.UniversalControls.TextBox;
	using Button = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button;
	/// <summary>
	///     Widget acts like TextBox with additional commmon features:
	///     - filtering icon
	///     - "Clear filter" button if text is not empty
	/// </summary>
	public class FilterTextBox : Widget.Widget, IFilterTextBox
	{
		private readonly TextBox _textBox;
		private readonly Button _clearFilterButton;
		/// <summary>
		/// True only while RequestFocus forwards focus to the inner text box, so a nested
		/// RequestFocus on this widget in that window returns at once instead of forwarding again.
		/// </summary>
		private bool _isRequestFocus;

		[SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
		public FilterTextBox(IGraphicControlRenderer renderer, Contracts.Factories.IGraphicControlsFactory factory) : base(renderer, factory.LayerFactory)
		{
			_textBox = new TextBox(true, true);
			_textBox.SetImage("TextBox.TopBox");
			// The 23-pixel left and right insets keep text clear of the filter icon and of the
			// clear button, which sits over the text box's right end.
			_textBox.Padding = new Padding(23, 4, 23, 3);
			_textBox.KeyDown += textBox_KeyDown;
			_textBox.TextChanged += textBox_TextChanged;
			Controls.Add(_textBox);

			// Starts hidden and at its minimum size; the Width read for its layout constraint
			// depends on this size being set first.
			_clearFilterButton = new Button("TextBox.ClearFilter");
			_clearFilterButton.Size = _clearFilterButton.MinimumSize;
			_clearFilterButton.IsVisible = false;
			_clearFilterButton.ToolTipInfo.Title = SystemJournal_Button_Clear;
			Controls.Add(_clearFilterButton);
			// Brought to front so it is drawn over the text box it overlaps.
			Controls.BringToFront(_clearFilterButton);
			_clearFilterButton.Click += clearFilterButton_Click;

			SpringLayout layout = new SpringLayout();
			setConstraints(layout);
			Layout = layout;
			// Height floor is the taller of the two children, so neither child is clipped
			// vertically.
			MinimumSize = new Size(0, Math.Max(_textBox.Height, _clearFilterButton.Height));
		}

		public event DataEventHandler<bool> FilterTextChanged;

		/// <summary>
		/// Представляет элемент поисковой строки
		/// </summary>
		public IGraphicControl FilterBox => _textBox;

		public override bool RequestFocus()
		{
			// A re-entrant call still reports success without touching the text box again.
			if (_isRequestFocus)
			{
				return true;
			}

			_isRequestFocus = true;
			try
			{
				_textBox.RequestFocus();
			}
			finally
			{
				_isRequestFocus = false;
			}
			return true;
		}

		/// <summary>
		///     Filter string.
		/// </summary>
		public string FilterText
		{
			// Reads the visible text trimmed, so "  abc " reads back as "abc" while the setter
			// stores the value untrimmed.
			get => _textBox.VisibleText.Trim();
			set => _textBox.Text = value;
		}

		private void textBox_TextChanged(object sender, EventArgs e)
		{
			// Uses the raw text, so whitespace-only input shows the button even though FilterText
			// reads as empty.
			_clearFilterButton.IsVisible = _textBox.Text.Length > 0;

			this.Call(FilterTextChanged, _textBox.ImeMode);
		}

		private void clearFilterButton_Click(object sender, EventArgs e)
		{
			// Focus comes first and the text is cleared second; the clear fires
			// textBox_TextChanged, which hides this button and raises FilterTextChanged.
			Action action = () =>
			{
				_textBox.RequestFocus();
				_textBox.Text = "";
			};
			CallHelper.AsyncInvoke(action);
		}

		private void textBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Re-raises the inner text box's key presses as this widget's own, so handlers
			// attached to the filter box see them.
			OnKeyDown(e);
		}

		private void setConstraints(SpringLayout layout)
		{
			layout.SetConstraint(Edge.Top, _textBox, 0, Edge.Top, this);
			layout.SetConstraint(Edge.Left, _textBox, 0, Edge.Left, this);
			// The text box ends one pixel inside the widget's right edge.
			layout.SetConstraint(Edge.Right, _textBox, -1, Edge.Right, this);

			layout.SetConstraint(Edge.VerticalCenter, _clearFilterButton, 0, Edge.VerticalCenter, _textBox);
			// The offset puts the button's left edge at the text box's right edge minus the button
			// width minus one, so with a 16-pixel button the offset is -17 and the button ends one
			// pixel inside the text box.
			layout.SetConstraint(Edge.Left, _clearFilterButton, 0 - _clearFilterButton.Width - 1, Edge.Right, _textBox);
		}
	}
}
