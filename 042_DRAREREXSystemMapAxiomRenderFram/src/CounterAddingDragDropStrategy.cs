/*
 * Handles dropping a counter configuration on the map by giving the base add-marker strategy a
 * component and a marker to create. The dragged data is read as a CounterConfig: its Guid becomes
 * the component name with an empty parent name, and its Domain goes to the new CounterMarker.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.AxiomRenderFramework.Entities.IpDeviceEquipment;
using Axiom.Core;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility;
using DRAREREX.BusinessLayer.Model.Map;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	internal class CounterAddingDragDropStrategy : AddMarkerEntityDragDropStrategy<CounterMarkerEntity>
	{
		public CounterAddingDragDropStrategy(ControllableMapViewController controller)
			: base(controller)
		{
		}

		protected override IEnumerable<(string, string)> GetComponents(DragEventArgs e)
		{
			// Each drop yields exactly one component.
			return new (string, string)[] {
				((e.Data as Norvivio.Bl.Logic.CounterConfig).Guid, "")
			};
		}

		protected override Marker CreateMarker(string сomponentName, string parentComponentName, DragEventArgs e)
		{
			return new CounterMarker(сomponentName, (e.Data as Norvivio.Bl.Logic.CounterConfig).Domain);
		}
	}
}
