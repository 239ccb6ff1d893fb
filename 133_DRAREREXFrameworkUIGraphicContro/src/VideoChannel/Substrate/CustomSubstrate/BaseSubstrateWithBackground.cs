/*
 * Provides a substrate base that builds its background child during construction, places it on the
 * top layer from the layer factory and behind the other controls, and forwards its mouse-down
 * events to the substrate's own OnMouseDown. Derived classes set background constraints, which run
 * before the base skin handling.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate.CustomSubstrate
{
	public abstract class BaseSubstrateWithBackground : BaseCustomSubstrate
	{
	public const string BACKGROUND_SKIN_ID = "{05899DAA-E283-4e70-944C-3C6C64759F78}";

	public BaseSubstrateWithBackground(string skinId, ICustomSubstrateRenderer renderer, IGraphicControlsFactory factory)
			:base(skinId, renderer, factory)
	{
		// Since this runs in the base constructor, Background already exists before any derived
		// constructor body runs.
		this.createBackground();
	}

	protected ISubstrateBackground Background { get; private set; }

	protected abstract void SetBackgroundConstrainst();

	protected override void OnSkinApplied()
	{
		// Constraints are applied before base.OnSkinApplied.
		this.SetBackgroundConstrainst();
		base.OnSkinApplied();
	}

	private void createBackground()
	{
		this.Background = this.ControlsFactory.CreateSubstrateBackground(BACKGROUND_SKIN_ID);
		this.Background.Layer = this.ControlsFactory.LayerFactory.GetTopLayer();
		this.Background.MouseDown += this.background_MouseDown;
		this.Controls.Add(this.Background);
		this.Controls.SendToBack(this.Background);
	}

	private void background_MouseDown(object sender, ChainedMouseEventArgs e)
	{
		this.OnMouseDown(e);
	}
}
}
