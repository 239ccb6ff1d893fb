/*
 * Builds microphone marker material names as Microphone/<mode>[/Hover], where playing wins over
 * activated. For example, a playing, hovered microphone gives Microphone/MicrophonePlay/Hover.
 */
using DRAREREX.System.Map.Contracts.Entities.IpDeviceEquipment;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	/// <summary>
	/// Материалы для микрофонов
	/// </summary>
	internal class MicrophoneStyle : IpDeviceEquipmentMarkerStyle<IMicrophoneMarkerEntity>
	{
		const string MATERIAL_FOLDER_NAME = "Microphone";
		const string MICROPHONE_ON = "MicrophoneOn";
		const string MICROPHONE_OFF = "MicrophoneOff";
		const string MICROPHONE_PLAY = "MicrophonePlay";

		protected override void AddMarkerSpeacialStyles(DRAREREX.System.Map.Contracts.Entities.IpDeviceEquipment.IMicrophoneMarkerEntity entity)
		{
			AddStyle(entity.IsPlaying ? MICROPHONE_PLAY : (entity.IsActivated ? MICROPHONE_ON : MICROPHONE_OFF));
		}

		protected override void AddMarkerStateStyle(IMicrophoneMarkerEntity entity)
		{
			// No state segment is added when the marker is not hovered, so the name can end at the
			// mode.
			if (entity.IsHovered)
				AddStyle(HOVER_POSTFIX);
		}

		protected override string GetMaterialFolderName()
		{
			return MATERIAL_FOLDER_NAME;
		}
	}
}
