/*
 * Builds speaker marker material names as Speaker/<mode>[/Hover], where transmitting
 * (SpeakerRecord) wins over activated. For example, an activated, hovered speaker that is not
 * transmitting gives Speaker/SpeakerOn/Hover.
 */
using DRAREREX.System.Map.Contracts.Entities.IpDeviceEquipment;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	/// <summary>
	/// Материал динамиков
	/// </summary>
	internal class SpeakerStyle : IpDeviceEquipmentMarkerStyle<ISpeakerMarkerEntity>
	{
		const string MATERIAL_FOLDER_NAME = "Speaker";
		const string SPEAKER_ON = "SpeakerOn";
		const string SPEAKER_OFF = "SpeakerOff";
		const string SPEAKER_RECORD = "SpeakerRecord";

		protected override void AddMarkerSpeacialStyles(ISpeakerMarkerEntity entity)
		{
			AddStyle(entity.IsTransmitting ? SPEAKER_RECORD : (entity.IsActivated ? SPEAKER_ON : SPEAKER_OFF));
		}

		protected override void AddMarkerStateStyle(ISpeakerMarkerEntity entity)
		{
			// No segment is added when the marker is not hovered, so the name can end at the mode.
			if (entity.IsHovered)
				AddStyle(HOVER_POSTFIX);
		}

		protected override string GetMaterialFolderName()
		{
			return MATERIAL_FOLDER_NAME;
		}
	}
}
