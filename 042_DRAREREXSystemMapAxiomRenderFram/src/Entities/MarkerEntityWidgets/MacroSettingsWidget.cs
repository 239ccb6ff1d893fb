/*
 * Binds a macro marker's ShowButtons flag to one checkbox in a settings panel. The base class's
 * UpdateData runs DoUpdateData to copy the marker value into the checkbox. A user toggle goes from
 * CheckedChanged to OnChanged to DoOnChanged, which writes the value back. Both paths run through
 * the base's shared guard.
 */
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
namespace DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets
{
	internal class MacroSettingsWidget : MarkerEntitySettingsWidget
	{
		private readonly DRAREREX.BusinessLayer.Model.Map.MacroMarker _marker;
		/// <summary>
		/// Starts unchecked and reflects the marker only once UpdateData has run.
		/// </summary>
		private readonly DRAREREX.Framework.UI.GraphicControls.UniversalControls.CheckBox _showButtonsCheck = new DRAREREX.Framework.UI.GraphicControls.UniversalControls.CheckBox("Button.CheckBox", (DRAREREX.Framework.UI.Utility.FontParams)null, false);
		public MacroSettingsWidget(MacroMarkerEntity entity)
			: base((MarkerEntity)entity)
		{
			_marker = entity.TypedMarker;
			base.BackgroundImage = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Dialog.CreateBackgroundImage();
			DRAREREX.Framework.UI.Layouts.BoxLayout layout = DRAREREX.Framework.UI.Layouts.BoxLayout.Vertical;
			layout.Padding = new global::System.Windows.Forms.Padding(1);
			layout.Margin = new global::System.Windows.Forms.Padding(5, 5, 12, 5);
			_showButtonsCheck.Text = StringResources.ShowButtons;
			// Goes through OnChanged instead of writing the marker directly, so the change passes
			// the same guard that wraps DoUpdateData.
			_showButtonsCheck.CheckedChanged += new global::System.EventHandler((object sender, global::System.EventArgs e) => {
				OnChanged(sender);
			});
			layout.Items.Add(_showButtonsCheck);
			base.Layout = layout;
		}

		protected override void DoUpdateData()
		{
			_showButtonsCheck.IsChecked = _marker.ShowButtons;
		}

		protected override void DoOnChanged(object sender)
		{
			_marker.ShowButtons = _showButtonsCheck.IsChecked;
		}
	}
}
