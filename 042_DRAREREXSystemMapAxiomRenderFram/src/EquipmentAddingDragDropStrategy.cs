/*
 * Handles equipment components dropped onto the map. The dragged data supplies one component name
 * together with its parent name, and its interface type chooses which kind of marker is created.
 */
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	///<summary>Стратегия добавления оборудования.</summary>
	internal class EquipmentAddingDragDropStrategy : AddMarkerEntityDragDropStrategy<IpDeviceEquipmentMarkerEntity>
	{
		///<summary>
		/// Конструктор.
		///</summary>
		///<param name="controller">Делегат для получения данных об объекте.</param>
		public EquipmentAddingDragDropStrategy(ControllableMapViewController controller)
			: base(controller)
		{
		}

		///<inheritdoc/>
		protected override IEnumerable<(string, string)> GetComponents(DragEventArgs e)
		{
			if (e.Data is IEquipmentComponent c)
			{
				// The parent name ties the marker to the device that owns this equipment.
				return new[] { (c.Identity.Name, c.ParentComponentName) };
			}
			else
			{
				// null when the dragged object is not equipment.
				return null;
			}
		}

		///<inheritdoc/>
		protected override Marker CreateMarker(string componentName, string parentComponentName, DragEventArgs e)
		{
			// The first matching case wins, so an object that implements several of these
			// interfaces gets the earlier marker. Any other type yields null.
			switch (e.Data)
			{
				case IRay _:
					return new SensorMarker(componentName, parentComponentName);

				case IRelay _:
					return new RelayMarker(componentName, parentComponentName);

				case IMicrophone _:
					return new MicrophoneMarker(componentName, parentComponentName);

				case ISpeaker _:
					return new SpeakerMarker(componentName, parentComponentName);

				default:
					return null;
			}
		}
	}
}
