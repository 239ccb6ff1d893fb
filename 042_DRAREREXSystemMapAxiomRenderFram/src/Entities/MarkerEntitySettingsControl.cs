/*
 * Base panel for marker entity settings, with a hide toggle pinned to the top-right corner that
 * shows or hides every other child control. Data refresh and change handling go through _guard,
 * and subclasses override DoUpdateData and DoOnChanged.
 */
using System;
using System.Drawing;
using System.Linq;

using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

using Axiom.Core;

using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Model.Map;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
	internal class MarkerEntitySettingsControl : ContainerWidget
	{
		private MarkerEntity _entity;

		protected CheckBox HideButton
		{
			get;
		}

		public MarkerEntitySettingsControl(MarkerEntity entity)
		{
			_entity = entity;
			HideButton = new CheckBox("Button.Open");
			// Starts checked, so the other controls begin visible.
			HideButton.IsChecked = true;
			HideButton.AutoSize = true;
			HideButton.CheckedChanged += OnHideChanged;

			Controls.Add(HideButton);
			this.AutoSize = true;
		}

		private NoRecursionGuard _guard;

		public void UpdateData()
		{
			_guard.Exec(DoUpdateData);
		}

		protected virtual void DoUpdateData()
		{

		}

		protected void OnChanged(object sender)
		{
			_guard.Exec(() => DoOnChanged(sender));
		}

		protected virtual void DoOnChanged(object sender)
		{
		}

		protected virtual void OnHideChanged(object sender, EventArgs e)
		{
			bool visible = HideButton.IsChecked;
			Controls.Where(c => c != HideButton).ForEach(c => c.IsVisible = visible);
			InvalidateLayout();
		}

		protected override void ProcessAutoSize()
		{
			base.ProcessAutoSize();
			// Stops the panel from shrinking below the toggle's own minimum size.
			this.MinimumSize = LayoutUtils.UnionSizes(HideButton.MinimumSize, this.MinimumSize);
			HideButton.Location = new Point(Width - HideButton.Width, 0);
		}

		protected override void PerformLayout()
		{
			base.PerformLayout();
			// Runs after the base layout, so the entity gets the panel's final size.
			_entity.UpdateControlPanelSize();
		}
	}
}
