/*
 * Shows either a coloured status image or a text label in the same area. A state value picks the
 * red, green or yellow image from Style, and a null state lets non-empty text show instead. The
 * image is centred, and the label is stretched over the whole widget. Update changes the image
 * only when the state changes, and applying a skin reloads the image for the current state.
 */
using System;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.System.Video.Contracts.Controls.Boards;

namespace DRAREREX.System.Video.Controls.Monitor.Board.StatusView
{
	public class StatusTextViewControl : Widget, IStatusTextViewControl
	{
		#region Construction and destruction

		public StatusTextViewControl(string skinId, string labelSkinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory)
			: base(skinId, renderer, factory.LayerFactory)
		{
			_layout = new SpringLayout();
			// State starts as Normal, so a first Update with Normal skips setImage, and the green
			// image then appears only through OnSkinApplied.
			State = StatusObjectSectionState.Normal;
			Layout = _layout;

			_image = factory.CreateImageBox(string.Empty);
			Controls.Add(_image);

			_text = factory.CreateLabel(labelSkinId);
			Controls.Add(_text);

			setConstraints();
		}

		#endregion

		#region Implementation of IStatusTextViewControl

		public IStatusTextViewControlStyle Style
		{
			get;
			set;
		}

		public StatusObjectSectionState? State
		{
			get;
			private set;
		}

		public string Text
		{
			get
			{
				return _text.Text;
			}
		}

		public void Update(StatusObjectSectionState? state, string text)
		{
			if (state != State)
			{
				State = state;
				setImage();
			}

			// The label is visible only when no state is set; while a state is set it stays
			// hidden, though its Text is still updated.
			_text.IsVisible = !State.HasValue && !string.IsNullOrEmpty(text);
			_text.Text = text;
		}

		public int GetRequiredWidth()
		{
			// Takes the larger of the two widths: with text needing 40 and an image 16 wide, the
			// result is 40.
			return Math.Max(_text.GetRequiredWidth(_text.VisibleText), _image.Width);
		}
		#endregion

		#region Overrides

		protected override void OnSkinApplied()
		{
			base.OnSkinApplied();
			setImage();
		}

		#endregion

		#region Helpers

		private void setImage()
		{
			// When there is no Style or no state, the image is cleared; a state value other than
			// these three cases keeps the previous image.
			if (State.HasValue && Style != null)
			{
				switch (State.Value)
				{
					case StatusObjectSectionState.Error:
						_image.Image = Style.RedStatusImage;
						break;

					case StatusObjectSectionState.Normal:
						_image.Image = Style.GreenStatusImage;
						break;

					case StatusObjectSectionState.Warning:
						_image.Image = Style.YellowStatusImage;
						break;
				}
			}
			else
			{
				_image.Image = null;
			}
		}
		private void setConstraints()
		{
			_layout.SetConstraint(Edge.HorizontalCenter, _image, 0, Edge.HorizontalCenter, this);
			_layout.SetConstraint(Edge.VerticalCenter, _image, 0, Edge.VerticalCenter, this);

			_layout.SetConstraint(Edge.Bottom, _text, 0, Edge.Bottom, this);
			_layout.SetConstraint(Edge.Right, _text, 0, Edge.Right, this);
			_layout.SetConstraint(Edge.Top, _text, 0, Edge.Top, this);
			_layout.SetConstraint(Edge.Left, _text, 0, Edge.Left, this);
		}

		#endregion

		#region Fields

		private readonly IImageBox _image;
		private readonly SpringLayout _layout;
		private readonly ILabel _text;

		#endregion
	}
}
