/*
 * A button that draws two text labels, one in an upper section and one in a lower section, on top
 * of its own drawing. The constructor builds both labels through a step that subclasses can
 * override. OnDraw paints the labels after the base button, and subclasses set their text and
 * their visibility as a pair through the protected helpers.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.GraphicControls.Button;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.DeviceInfo
{
	public class BaseStatusButton : SimpleButton
	{
		public const string LABEL_SKIN_ID = "265445GHG-GH42-H462-HWTH4-ART4464H63D21GRT";
		public const string BIG_LABEL_SKIN_ID = "SER54G4H-46ST-6SEG4-HER4-AER4S3G1BB8ER123321G";

		protected ILabel TopSectionPercentLabel;
		protected ILabel BottomSectionPercentLabel;

		protected int PadLabelTextTo { get; set; }

		/// <summary>
		/// CreateAndLocateBaseLabels is virtual and is called here, so an override runs before the
		/// derived constructor body and cannot rely on fields that body sets.
		/// </summary>
		public BaseStatusButton(string skinId, IUIControlsFactory factory, IGraphicControlRenderer renderer) : base(skinId, factory, renderer, "")
		{
			CreateAndLocateBaseLabels(factory);
		}

		protected virtual void CreateAndLocateBaseLabels(IUIControlsFactory factory)
		{
			TopSectionPercentLabel = CreatePercentLabel(factory);
			BottomSectionPercentLabel = CreatePercentLabel(factory);
			TopSectionPercentLabel.Location = new Point(19, 8);
			BottomSectionPercentLabel.Location = new Point(19, 42);
		}

		protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
		{
			base.OnDraw(graphics, selector);
			TopSectionPercentLabel.Draw(graphics, selector);
			BottomSectionPercentLabel.Draw(graphics, selector);
		}

		protected void UpdateBaseStatusText(string topMessage, string bottomMessage)
		{
			UpdateLabelText(TopSectionPercentLabel, topMessage);
			UpdateLabelText(BottomSectionPercentLabel, bottomMessage);
		}

		protected virtual void UpdateLabelText(ILabel label, string text)
		{
			// Pads on the left to PadLabelTextTo characters. With 4, "7%" becomes "  7%", and the
			// default of 0 leaves the text unchanged. The text must not be null.
			label.Text = text.PadLeft(PadLabelTextTo);
		}

		protected void SetBaseLabelVisibility(bool isVisible)
		{
			TopSectionPercentLabel.IsVisible = isVisible;
			BottomSectionPercentLabel.IsVisible = isVisible;
		}

		protected ILabel CreatePercentLabel(IUIControlsFactory factory)
		{
			var label = factory.CreateLabel(LABEL_SKIN_ID);
			Controls.Add(label);
			return label;
		}
	}
}
