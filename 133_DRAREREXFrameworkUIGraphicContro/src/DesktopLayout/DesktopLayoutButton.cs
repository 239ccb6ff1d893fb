/*
 * Shows a small picture of a multi-monitor desktop layout as the button's normal image, with each
 * monitor drawn from the layout's bounds. SetDesktopLayout stores the layout, names the button
 * after its host and renders a fresh bitmap sized to DesktopLayoutImageBounds. OnSkinApplied runs
 * it again so the picture follows skin changes. When the skin is applied the button widens to fit
 * its text, and any size change recenters the image bounds. Selection is stored as the Checked
 * flag of the button state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Layouts;
using ButtonState = DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ButtonState;

namespace DRAREREX.Framework.UI.GraphicControls.DesktopLayout
{
	public class DesktopLayoutButton : CompositeBackgroundButton, IDesktopLayoutButton, ISelectableButton
	{
		#region Public Interface

		public DesktopLayoutButton(string skinId, IUIControlsFactory factory, IImageButtonRenderer renderer)
			: base(skinId, factory, renderer)
		{
			// Widening on skin application also raises SizeChanged when the width changes, so
			// centering runs after it.
			SkinApplied += updateButtonSize;
			SizeChanged += centerButtonContent;
		}

		public Bitmap DesktopLayoutImage
		{
			get { return ImageButtonStyle.NormalImage; }
			set { ImageButtonStyle.NormalImage = value; }
		}
		public Rectangle DesktopLayoutImageBounds
		{
			get;
			set;
		}
		public Bitmap ActiveMonitorBackground
		{
			get;
			set;
		}
		public Bitmap InactiveMonitorBackground
		{
			get;
			set;
		}
		public Bitmap MainMonitorIcon
		{
			get;
			set;
		}

		public event EventHandler Selected;

		/// <summary>
		/// Forwards ISelectableItem subscribers to the base StateChanged event, so they see the
		/// same notifications as the button itself.
		/// </summary>
		event EventHandler ISelectableItem.StateChanged
		{
			add { StateChanged += value; }
			remove { StateChanged -= value; }
		}

		public bool IsSelected
		{
			get { return IsChecked; }
			set
			{
				// Returning early means Selected is raised only on a real change from unselected
				// to selected, never when the value is set again.
				if (IsSelected == value) return;

				if (value)
				{
					State = State | ButtonState.Checked;
					onSelected();
				}
				else
				{
					State = State & ~ButtonState.Checked;
				}
			}
		}

		public IDesktopLayout DesktopLayout
		{
			get { return _desktopLayout; }
		}

		#endregion IDesktopLayoutButton Members

		#region IDisposable Members

		public override void Dispose()
		{
			deleteDesktopLayoutImage();

			base.Dispose();
		}

		#endregion

		#region CustomButton Members

		protected override void OnSkinApplied()
		{
			base.OnSkinApplied();

			SetDesktopLayout(_desktopLayout);
		}

		#endregion

		public void SetDesktopLayout(IDesktopLayout desktopLayout)
		{
			// The layout is stored first because getNewDesktopLayoutBitmap and drawBitmap read it
			// from the field.
			_desktopLayout = DRAREREX.Framework.BaseUtils.Guard.ArgumentNotNull(desktopLayout, "desktopLayout");

			Name = _desktopLayout.HostName;

			// The old bitmap is disposed before it is replaced, since DesktopLayoutImage writes
			// into the style's NormalImage.
			deleteDesktopLayoutImage();

			DesktopLayoutImage = getNewDesktopLayoutBitmap();

			Invalidate();
		}

		private void updateButtonSize(object sender, EventArgs args)
		{
			if (SimpleButtonStyle?.NormalLabelStyle == null) return;

			var textSize = TextureManager.MeasureText(this.Text, SimpleButtonStyle.NormalLabelStyle.FontParams.Font, TextFormatFlags.Default);
			// Only the width can grow and the height is kept: for example, width 80 and text 120
			// wide gives 120, while text 50 wide leaves 80.
			Size = new Size(Math.Max(Width, textSize.Width), Height);
		}

		private void centerButtonContent(object sender, EventArgs args)
		{
			// Integer centering: width 100 with image bounds 60 wide gives x = 20.
			var newX = (int)((Width - DesktopLayoutImageBounds.Width) / 2);
			var newY = (int)((Height - DesktopLayoutImageBounds.Height) / 2);

			DesktopLayoutImageBounds = new Rectangle(newX, newY, DesktopLayoutImageBounds.Width, DesktopLayoutImageBounds.Height);

			// Keeps the text label at least as wide as the button.
			TextLabel.MinimumSize = new Size(Width, TextLabel.Height);
		}

		private Bitmap getNewDesktopLayoutBitmap()
		{
			// A Bitmap cannot have a zero dimension, so a 1x1 placeholder stands in until the
			// bounds are set.
			if (DesktopLayoutImageBounds.Width == 0 || DesktopLayoutImageBounds.Height == 0)
			{
				return new Bitmap(1, 1);
			}

			Bitmap bitmap = new Bitmap(DesktopLayoutImageBounds.Size.Width, DesktopLayoutImageBounds.Size.Height);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				Size size = _desktopLayout.TotalBounds.Size;
				// Fits the layout's aspect ratio into the image bounds, then clamps each side so
				// the picture never exceeds them.
				size = VideoHelper.CorrectVideoSize(DesktopLayoutImageBounds.Size, VideoHelper.GetAspectRatio(size));
				if (size.Width > DesktopLayoutImageBounds.Width)
				{
					size.Width = DesktopLayoutImageBounds.Width;
				}
				if (size.Height > DesktopLayoutImageBounds.Height)
				{
					size.Height = DesktopLayoutImageBounds.Height;
				}
				if (Text != string.Empty)
				{
					// With text present, the top and bottom margins are each kept at 10 pixels or
					// more. For bounds 100 high and size 160x90, the margin is 5, so the height
					// becomes 90 - 2*(10-5) = 80 and the width becomes round(1.78*80) = 142.
					if (((DesktopLayoutImageBounds.Height - size.Height) / 2) < 10)
					{
						float aspectRatio = (float)(size.Width) / (float)(size.Height);
						size.Height = size.Height - (2 * (10 - ((DesktopLayoutImageBounds.Height - size.Height) / 2)));
						size.Width = (int)Math.Round(aspectRatio * size.Height);
					}
				}
				Rectangle imageBounds = LayoutUtils.CalculateImageRectangle(new Rectangle(Point.Empty, DesktopLayoutImageBounds.Size), size, ImageLayoutType.Stretch, true);
				drawBitmap(graphics, imageBounds);
			}

			return bitmap;
		}

		private void drawBitmap(Graphics graphics, Rectangle imageBounds)
		{
			Pen ordinaryBorderPen = new Pen(Color.FromArgb(190, 212, 239));
			Pen activeBorderPen = new Pen(Color.FromArgb(255, 127, 0));
			foreach (Monitor monitor in _desktopLayout.Monitors)
			{
				Pen pen = ordinaryBorderPen;
				// Monitor bounds are multiplied by the image size, so they act as fractions of the
				// whole layout: Left 0.5 on a 200-wide image gives 100.
				float left = monitor.Bounds.Left * imageBounds.Size.Width;
				float top = monitor.Bounds.Top * imageBounds.Size.Height;
				float right = monitor.Bounds.Right * imageBounds.Size.Width;
				float bottom = monitor.Bounds.Bottom * imageBounds.Size.Height;
				float width = right - left;
				float height = bottom - top;
				left += imageBounds.Left;
				top += imageBounds.Top;

				if (monitor.IsActive)
				{
					// One pixel is taken off the width and height so the background matches the
					// border rectangle drawn with the same size below.
					graphics.DrawImage(ActiveMonitorBackground, left, top, width - 1, height - 1);
					pen = activeBorderPen;
				}
				else
				{
					graphics.DrawImage(InactiveMonitorBackground, left, top, width - 1, height - 1);
				}

				// MainMonitorIcon is null for Video Wall
				if (monitor.IsMainForm)
				{
					// The icon is inset by one pixel. A side larger than the inner area is shrunk
					// to fit, and a side that fits keeps its native size.
					if (MainMonitorIcon.Width > width - 2 && MainMonitorIcon.Height > height - 2)
					{
						graphics.DrawImage(MainMonitorIcon, left + 1, top + 1, width - 2, height - 2);
					}
					else if (MainMonitorIcon.Width > width - 2)
					{
						graphics.DrawImage(MainMonitorIcon, left + 1, top + 1, width - 2, MainMonitorIcon.Height);
					}
					else if (MainMonitorIcon.Height > height - 2)
					{
						graphics.DrawImage(MainMonitorIcon, left + 1, top + 1, MainMonitorIcon.Width, height - 2);
					}
					else
					{
						graphics.DrawImage(MainMonitorIcon, left + 1, top + 1);
					}
				}

				graphics.DrawRectangle(pen, left, top, width - 1, height - 1);
			}

			activeBorderPen.Dispose();
			ordinaryBorderPen.Dispose();
		}

		private void deleteDesktopLayoutImage()
		{
			if (DesktopLayoutImage != null)
			{
				DesktopLayoutImage.Dispose();
				DesktopLayoutImage = null;
			}
		}

		private void onSelected()
		{
			CallHelper.Call(Selected, this);
		}

		private IDesktopLayout _desktopLayout;
	}
}
