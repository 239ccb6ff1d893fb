/*
 * Handles macros dropped onto the map, keyed by the macro GUID with an empty parent name.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	///<summary>Стратегия добавления макросов.</summary>
	internal class MacroAddingDragDropStrategy : AddMarkerEntityDragDropStrategy<MacroMarkerEntity>
	{
		///<summary>
		/// Конструктор.
		///</summary>
		///<param name="controller">Делегат для получения данных об объекте.</param>
		public MacroAddingDragDropStrategy(ControllableMapViewController controller)
			: base(controller)
		{
		}

		///<inheritdoc/>
		protected override IEnumerable<(string, string)> GetComponents(DragEventArgs e)
		{
			string guid;
			if (e.Data is IMacro macro)
			{
				guid = macro.Guid;
			}
			else
			{
				guid = null;
			}
			// Always returns exactly one pair, even when the data is not a macro; in that case the
			// name is null.
			return new[] { (guid, "") };
		}

		///<inheritdoc/>
		protected override Marker CreateMarker(string componentName, string parentComponentName, DragEventArgs e)
		{
			string domain;
			switch (e.Data)
			{
				// The domain is read from the MacroConfig type, not from IMacro. Any other data
				// leaves the domain null, but a MacroMarker is still returned.
				case Norvivio.Bl.Logic.MacroConfig macro:
					domain = macro.Domain;
					break;
				default:
					domain = null;
					break;
			}

			return new MacroMarker(componentName, domain);
		}
	}
}
