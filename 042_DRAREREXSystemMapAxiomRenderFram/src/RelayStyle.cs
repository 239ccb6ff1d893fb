/*
 * Builds relay marker material names from the Relay folder, then the pinned state, the on/off
 * state, and one of Inactive, Hover or Normal. For example, a pinned, turned-on, hovered active
 * relay gives Relay/Pinned/RelayOn/Hover.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Map.AxiomRenderFramework.Entities.IpDeviceEquipment;
using System;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	/// <summary>
	///  Поставщик стилей для маркера реле
	/// </summary>
	internal class RelayStyle : IpDeviceEquipmentMarkerStyle<RelayMarkerEntity>
	{
		const string DEFAULT_MATERIAL_BASE_NAME = "Relay";
		const string RELAY_PINNED = "Pinned";
		const string RELAY_UNPINNED = "Unpinned";
		const string RELAY_ON = "RelayOn";
		const string REALY_OFF = "RelayOff";

		protected string MaterialBaseName { get; set; }

		public RelayStyle() : this(DEFAULT_MATERIAL_BASE_NAME)
		{

		}

		public RelayStyle(string materialBaseName)
		{
			MaterialBaseName = Guard.ArgumentNotNullOrEmpty(materialBaseName, "materialBaseName");
		}

		protected override string GetMaterialFolderName()
		{
			return DEFAULT_MATERIAL_BASE_NAME;
		}

		protected override void AddMarkerStateStyle(RelayMarkerEntity entity)
		{
			string state = String.Empty;
			// Inactive takes priority over hover, so an inactive relay never gets Hover. A state
			// segment is always appended.
			if (entity.State.IsInactive)
			{
				state = STATE_INACTIVE;
			}
			else
			{
				if (entity.IsHovered)
					state = HOVER_POSTFIX;
				else
					state = STATE_NORMAL;
			}
			AddStyle(state);
		}

		protected override void AddMarkerSpeacialStyles(RelayMarkerEntity entity)
		{
			AddStyle(entity.TypedMarker.PinnedState.IsPinned ? RELAY_PINNED : RELAY_UNPINNED);
			AddStyle(entity.State.IsTurnedOn ? RELAY_ON : REALY_OFF);
		}
	}
}
