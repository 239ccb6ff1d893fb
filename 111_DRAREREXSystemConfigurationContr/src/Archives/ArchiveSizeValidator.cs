/*
 * Sets or clears the error on a volume's VolumeSize property by comparing its capacity with a
 * fixed minimum. Domestic volumes are checked only when their file type is a software file, while
 * cloud volumes are always checked. Errors are set without an attached object.
 */
using DynamicData.Kernel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using PropertyDescriptorWrapper = DRAREREX.Framework.UI.Utility.PropertyGridCustomization.PropertyDescriptorWrapper;

namespace DRAREREX.System.Configuration.Controllers.Archives
{
	/// <summary>
	/// Архив мультимедиа (Валидатор размера архива)
	/// </summary>
	public class ArchiveSizeValidator
	{
		/// <summary>
		/// Архив мультимедиа - Конструктор
		/// </summary>
		public ArchiveSizeValidator()
		{
		}

		/// <summary>
		/// Архив мультимедиа - Валидация неиспользуемого тома
		/// </summary>
		/// <param name="unusedArchiveDomesticVolume">Проверяемый неиспользуемый том архива</param>
		public void Validate(IUnusedArchiveDomesticVolume unusedArchiveDomesticVolume)
		{
			// Does nothing if the volume has no VolumeSize property.
			unusedArchiveDomesticVolume[PropertyName.VolumeSize].IfHasValue(property =>
			{
				if (validateBlockVolumeSize(unusedArchiveDomesticVolume, out var errorMessage))
				{
					property.ResetError();
				}
				else
				{
					property.SetError(errorMessage, null);
				}
			});
		}

		/// <summary>
		/// Архив мультимедиа - Валидация неиспользуемого тома
		/// </summary>
		/// <param name="cloudVolume">Проверяемый неиспользуемый том архива</param>
		public void Validate(IArchiveCloudVolume cloudVolume)
		{
			cloudVolume[PropertyName.VolumeSize].IfHasValue(property =>
			{
				if (validateVolumeSize(cloudVolume, out var errorMessage))
				{
					property.ResetError();
				}
				else
				{
					property.SetError(errorMessage, null);
				}
			});
		}

		private bool validateBlockVolumeSize(IUnusedArchiveDomesticVolume unusedArchiveDomesticVolume, out string errorMessage)
		{
			errorMessage = string.Empty;
			// Short-circuit: any other file type passes with an empty message, so the caller
			// clears the error instead of setting one.
			return unusedArchiveDomesticVolume.FileType != ArchiveFileType.SoftwareFile ||
			       validateVolumeSize(unusedArchiveDomesticVolume, out errorMessage);
		}

		/// <summary>
		/// Takes the common volume interface so both public overloads share one rule.
		/// </summary>
		private bool validateVolumeSize(IArchiveVolume objectVolume, out string errorMessage)
		{
			errorMessage = string.Empty;

			// The minimum is 1073741824 bytes, or 2^30; a capacity of 1073741823 fails and exactly
			// 1073741824 passes.
			var isValidated =
						objectVolume.CapacityBytes >= 1073741824ul;

			if (isValidated)
			{
				return true;
			}

			errorMessage = StringResources.ArchiveSizeValidator_ArchiveSizeMustBeGreaterThan;
			return false;
		}
	}
}
