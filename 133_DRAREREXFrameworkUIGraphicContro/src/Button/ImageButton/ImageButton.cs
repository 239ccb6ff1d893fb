/*
 * A button whose image area is its own click zone. A click inside the renderer's image bounds
 * first raises ImageMouseClick, and if a handler traps it, the base button's click handling is
 * skipped. Drawing lets the renderer draw before the base drawing runs. Disposal releases the
 * renderer before the base.
 */
using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.Utility;
using System.Windows.Forms;


namespace DRAREREX.Framework.UI.GraphicControls.Button.ImageButton
{
	public class ImageButton : SimpleButton, IImageButton
	{
		private readonly IImageButtonRenderer _renderer;
		private IImageButtonStyle _style;

		public ImageButton(string skinId, IGraphicControlsFactory factory, IImageButtonRenderer renderer, string textSkinId)
			: base(skinId, factory, renderer, textSkinId)
		{
			_renderer = Guard.ArgumentNotNull(renderer, "renderer");
			_style = new ImageButtonStyle();
		}

		public ImageButton(string skinId, IGraphicControlsFactory factory, IImageButtonRenderer renderer)
			: this(skinId, factory, renderer, string.Empty)
		{
		}

		protected override void OnMouseClick(ChainedMouseEventArgs e)
		{
			if(!IsEnabled) return;

			// The image bounds are asked from the renderer on every click, so they follow the
			// current layout and alignment.
			if(_renderer.GetImageBounds(this).Contains(e.Location))
			{
				// Separate args let the image handlers' trapping be read on their own before it is
				// passed on to e.
				var img_event_args = new ChainedMouseEventArgs(e);

				onImageMouseClick(img_event_args);

				// A trapped image click stops here, so the plain button click does not also fire
				// for the same press.
				if(img_event_args.Trapped)
				{
					e.Trapped = true;
					return;
				}
			}

			base.OnMouseClick(e);
		}

		public event EventHandler<ChainedMouseEventArgs> ImageMouseClick;

		private void onImageMouseClick(ChainedMouseEventArgs e)
		{
			CallHelper.Call(ImageMouseClick, this, e);
		}

		public IImageButtonStyle ImageButtonStyle
		{
			get { return _style; }
			// Stores a new copy, so later edits to the passed style do not reach this button.
			set { _style = new ImageButtonStyle(value); }
		}

		protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
		{
			// The renderer draws first, so base drawing ends up on top of it.
			_renderer.Draw(this);
			base.OnDraw(graphics, selector);
		}

		public override void Dispose()
		{
			_renderer.Dispose();
			base.Dispose();
		}
	}
}
