/*
 * Builds sensor marker material names as Sensor/<armed>/<triggered>/<pinned>/<state>. For example,
 * an armed, untriggered, unpinned, selected sensor gives Sensor/Armed/NotTriggered/Unpinned/Hover.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Map.AxiomRenderFramework.Entities.IpDeviceEquipment;
using System;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	/// <summary>
	/// Сенсорный стиль
	/// </summary>
	internal class SensorStyle : IpDeviceEquipmentMarkerStyle<SensorMarkerEntity>
	{
		public const string DEFAULT_MATERIAL_BASE_NAME = "Sensor";
		public const string STATE_TRIGGERED = "Triggered";
		public const string STATE_NOT_TRIGGERED = "NotTriggered";
		public const string STATE_ARMED = "Armed";
		public const string STATE_DISARMED = "Disarmed";
		public const string STATE_PINNED = "Pinned";
		public const string STATE_UNPINNED = "Unpinned";

		protected string MaterialBaseName { get; set; }

		public SensorStyle() : this(DEFAULT_MATERIAL_BASE_NAME)
		{

		}

		public SensorStyle(string materialBaseName)
		{
			MaterialBaseName = Guard.ArgumentNotNullOrEmpty(materialBaseName, "materialBaseName");
		}

		protected override string GetMaterialFolderName()
		{
			return DEFAULT_MATERIAL_BASE_NAME;
		}

		/// <summary>
		/// Exactly one state segment is always appended, so every name has five segments.
		/// </summary>
		protected override void AddMarkerStateStyle(SensorMarkerEntity entity)
		{
			string state = String.Empty;
			if (entity.State.IsInactive)
			{
				state = STATE_INACTIVE;
			}
			else
			{
				// Selection uses the same Hover material as hovering; inactive overrides both.
				if (entity.IsHovered || entity.IsSelected)
					state = HOVER_POSTFIX;
				else
					state = STATE_NORMAL;
			}
			AddStyle(state);
		}

		protected override void AddMarkerSpeacialStyles(SensorMarkerEntity entity)
		{
			AddStyle(entity.State.IsArmed ? STATE_ARMED : STATE_DISARMED);
			AddStyle(entity.State.IsTriggered ? STATE_TRIGGERED : STATE_NOT_TRIGGERED);
			AddStyle(entity.TypedMarker.PinnedState.IsPinned ? STATE_PINNED : STATE_UNPINNED);
		}
	}
}
