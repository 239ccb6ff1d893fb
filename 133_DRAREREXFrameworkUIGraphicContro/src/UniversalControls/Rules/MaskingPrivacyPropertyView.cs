/*
 * A combo property view for choosing how the privacy mask is used on export: not applied, applied,
 * or applied and inverted. Each item pairs a localized label with a MaskingPrivacy value.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	/// <summary>
	/// отображающее видимость маскируемой конфиденциальной области относительно объекта.
	/// </summary>
	[Caption(nameof(StringResources.ArchiveExport_AdvancedFormatSettings_ConfidentialityObjects))]
	public class MaskingPrivacyPropertyView : ComboPropertyView<MaskingPrivacy>
	{
		public MaskingPrivacyPropertyView()
		{
			Caption = StringResources.ArchiveExport_AdvancedFormatSettings_ConfidentialityObjects;
			SetItems(new ItemDescription[] {
				new ItemDescription
				{
					Text = StringResources.ArchiveExportNotes_ExportNotesDialog_NotApplyMask,
					Data = MaskingPrivacy.NotApply
				},
				new ItemDescription
				{
					Text = StringResources.ArchiveExportNotes_ExportNotesDialog_ApplyMask,
					Data = MaskingPrivacy.Apply
				},
				new ItemDescription
				{
					Text = StringResources.ArchiveExportNotes_ExportNotesDialog_ApplyAndInvertMask,
					Data = MaskingPrivacy.ApplyAndInvert
				}
			});
			// The controls are filled only after SetItems has installed all three items.
			FillControls();
		}
	}
}
