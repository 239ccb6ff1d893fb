/*
 * Handles IP camera adapters dropped onto the map. It places a camera marker with the scene's
 * default field of view and shifts the drop point by the camera node's offset from its center.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	///<summary>Стратегия добавления IP-камер.</summary>
	internal class VideoCameraAddingDragDropStrategy: AddMarkerEntityDragDropStrategy<VideoCameraMarkerEntity>
	{
		///<inheritdoc/>
		protected override global::System.Drawing.Point MouseOffset => Scene.GetVideoCameraNodeOffsetFromCenter();

		///<summary>
		/// Конструктор.
		///</summary>
		///<param name="controller">Делегат для получения данных об объекте.</param>
		public VideoCameraAddingDragDropStrategy(ControllableMapViewController controller)
			: base(controller)
		{
		}

		///<inheritdoc/>
		protected override IEnumerable<(string, string)> GetComponents(DragEventArgs e)
		{
			var result = getAdapters(e);
			if(result == null)
			{
				// null cancels the drop.
				return null;
			}

			// Each adapter becomes (adapter name, empty parent); the Select runs lazily, only when
			// the caller enumerates the result.
			return result.Select(adapter => (adapter.Name, ""));
		}

		///<inheritdoc/>
		protected override Marker CreateMarker(string componentName, string parentComponentName, DragEventArgs e)
		{
			// The marker is placed at the origin, and the parent name is ignored.
			return new VideoCameraMarker(componentName, Axiom.Math.Vector3.Zero, Scene.GetDefaultFieldOfView());
		}

		private IEnumerable<ICameraAdapter> getAdapters(DragEventArgs e)
		{
			if (e.Data is ICameraAdapter)
			{
				return new[] { (ICameraAdapter)e.Data };
			}

			return null;	// отказ от операции
		}
	}
}
