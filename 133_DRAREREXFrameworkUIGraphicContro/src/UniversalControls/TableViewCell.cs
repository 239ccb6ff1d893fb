/*
 * Lays out a table cell's content in a horizontal box: SetContent clears the cell and adds each
 * piece as an image, embedded widget or text label, with vertical margins that center it in the
 * cell's current height. A string or non-enumerable value is one piece, and any other enumerable
 * gives one piece per element. Header cells also get a right-aligned header label style, a
 * separator and a spacer image. InvalidContent reports that SetContent must run again; hiding the
 * cell clears the content and sets it.
 */
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Images;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility.Geometry;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
	public class TableViewCell : UniversalWidget
	{
		private const int SPACING = 1;
		private const int SIDE_SPACING = 3;
		private Label _label;
		private readonly List<ImageWidget> _images = new List<ImageWidget>();
		private readonly List<UniversalWidget> _widgets = new List<UniversalWidget>();
		private readonly BoxLayout _layout = BoxLayout.Horizontal;

		public bool InvalidContent { get; private set; } = true;

		public TableViewCell()
		{
			_layout.Padding = new Padding(1);
			_layout.Margin = new Padding(SIDE_SPACING, SPACING, SIDE_SPACING, SPACING);
			Layout = _layout;
		}

		public void SetContent(object content, bool header)
		{
			clearContent();
			// Strings are enumerable too, so they are tested first to stay a single label.
			if (content is string || !(content is IEnumerable enumerable))
				addItem(content);
			else
				enumerable.ForEach(addItem);
			if (header)
			{
				_layout.Margin = new Padding(SIDE_SPACING, SPACING, 0, SPACING);
				_label?.SetStyle(new TextStyle(Styles.Fonts.SUB_HEADER_TEXT, Alignment.RIGHT));
				_layout.Items.Add(new Separator());
				addItem(new WidgetResourceImage("TreeView.Spacer", false, false));
			}
			InvalidContent = false;
		}

		protected override void OnVisibleChanged()
		{
			base.OnVisibleChanged();
			if (!IsVisible)
			{
				clearContent();
				InvalidContent = true;
			}
		}

		private void clearContent()
		{
			clearImages();
			clearWidgets();
			// The cached label stays in Controls and is only hidden, while images and widgets were
			// removed and disposed above.
			_layout.Items.OfType<UniversalWidget>().ForEach(item => item.IsVisible = false);
			_layout.Items.Clear();
		}

		private void addItem(object item)
		{
			switch (item)
			{
				case IWidgetImage image:
					var widgetImage = getImage();
					widgetImage.SetImage(image);
					// Images are capped to the cell height less twice the spacing, e.g. a height
					// of 20 caps a 32 by 32 image to 18 by 18, giving a margin of 1 above and
					// below.
					widgetImage.FixedSize = Vertex.Min(new Size(Height - 2 * SPACING, Height - 2 * SPACING), widgetImage.Size);
					var imageMargin = (Height - widgetImage.Height) / 2;
					widgetImage.Margin = new Padding(SPACING, imageMargin, SPACING, imageMargin);
					addWidget(widgetImage);
					break;

				case UniversalWidget widget:
					Controls.Add(widget);
					// Centering uses the cell height at the time of adding, so content set before
					// the cell is sized gets margins from that earlier height.
					var widgetMargin = (Height - widget.Height) / 2;
					widget.Margin = new Padding(SPACING, widgetMargin, SPACING, widgetMargin);
					_widgets.Add(widget);
					addWidget(widget);
					break;

				case null:
					break;

				default:
					var label = getLabel();
					// Every text piece uses the one cached label, shown on a single line.
					label.Text = item.ToString().ToSingleLine();
					var labelMargin = (Height - label.Height) / 2;
					label.Margin = new Padding(SIDE_SPACING, labelMargin, SIDE_SPACING, labelMargin);
					addWidget(label);
					break;
			}
		}

		private void addWidget(UniversalWidget widget)
		{
			widget.IsVisible = true;
			_layout.Items.Add(widget);
		}

		private Label getLabel()
		{
			if (_label == null)
			{
				_label = new Label { AutoSize = true };
				Controls.Add(_label);
			}
			return _label;
		}

		private ImageWidget getImage()
		{
			// A hidden image is reused; a new one is added to both _images and Controls.
			var image = _images.FirstOrDefault(i => !i.IsVisible);
			if (image == null)
			{
				image = new ImageWidget();
				_images.Add(image);
				Controls.Add(image);
			}
			return image;
		}

		private void clearImages()
		{
			_images.ForEach(image =>
			{
				Controls.Remove(image);
				image.Dispose();
			});
			_images.Clear();
		}

		private void clearWidgets()
		{
			_widgets.ForEach(widget =>
				{
					Controls.Remove(widget);
					widget.Dispose();
				});
			_widgets.Clear();
		}

		public void InvalidateContent()
		{
			// Only the flag is set; the shown content stays until SetContent or hiding clears it.
			InvalidContent = true;
		}

		public override void Dispose()
		{
			base.Dispose();
			clearImages();
		}
	}
}
