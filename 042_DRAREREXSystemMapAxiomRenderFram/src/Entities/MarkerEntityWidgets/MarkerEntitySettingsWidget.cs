/*
 * Base panel for marker settings. A HideButton checkbox pinned to the top-right corner shows or
 * hides every other child. Each relayout reports back to the entity so it can resize its control
 * panel. Subclasses fill in DoUpdateData and DoOnChanged, which the public UpdateData and the
 * protected OnChanged call through one shared guard.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using System.Linq;
namespace DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets
{
	internal class MarkerEntitySettingsWidget : ContainerWidget
	{
		private readonly MarkerEntity _entity;
		private NoRecursionGuard _guard;
		protected CheckBox HideButton
		{
			get;
		}

		public MarkerEntitySettingsWidget(MarkerEntity entity)
		{
			_entity = entity;
			HideButton = new CheckBox("Button.Open", (FontParams)null, false);
			HideButton.Name = "HideButton";
			// Starts checked, so the other controls start visible; OnHideChanged maps checked to
			// visible.
			HideButton.IsChecked = true;
			HideButton.AutoSize = true;
			HideButton.CheckedChanged += new global::System.EventHandler(OnHideChanged);
			base.Controls.Add(HideButton);
			AutoSize = true;
		}

		public void UpdateData()
		{
			_guard.Exec(DoUpdateData);
		}

		protected virtual void DoUpdateData()
		{
		}

		protected void OnChanged(global::System.Object sender)
		{
			_guard.Exec(delegate
			{
				DoOnChanged(sender);
			});
		}

		protected virtual void DoOnChanged(global::System.Object sender)
		{
		}

		protected virtual void OnHideChanged(global::System.Object sender, global::System.EventArgs e)
		{
			bool isChecked = HideButton.IsChecked;
			// Applies the captured state to every child except HideButton itself, so the toggle
			// stays reachable while the panel is collapsed.
			global::DRAREREX.Framework.Utility.CollectionExtensions.ForEach<IGraphicControl>(global::System.Linq.Enumerable.Where<IGraphicControl>((global::System.Collections.Generic.IEnumerable<IGraphicControl>)((DRAREREX.Framework.UI.GraphicControls.Widget.Widget)this).Controls, (Func<IGraphicControl, Boolean>)((IGraphicControl c) => {
				return c != (IGraphicControl)HideButton;
			})), (Action<IGraphicControl>)delegate (IGraphicControl c) {
				c.IsVisible = isChecked;
			});
			// Forces a relayout so the autosized panel shrinks or grows with the hidden or shown
			// children.
			InvalidateLayout();
		}

		protected override void ProcessAutoSize()
		{
			base.ProcessAutoSize();
			// Keeps the minimum size large enough to hold HideButton even when all other children
			// are hidden.
			MinimumSize = LayoutUtils.UnionSizes(HideButton.MinimumSize, MinimumSize);
			// Right-aligns the toggle at the top; for example, a 200-wide panel with a 24-wide
			// button places it at x = 176.
			HideButton.Location = new Point(Width - HideButton.Width, 0);
		}

		protected override void PerformLayout()
		{
			base.PerformLayout();
			_entity.UpdateControlPanelSize();
		}
	}
}
