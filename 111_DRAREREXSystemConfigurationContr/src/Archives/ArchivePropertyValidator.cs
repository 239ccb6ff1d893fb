/*
 * Routes a property-change event on an archive descriptor to the matching validator, and does
 * nothing while the configured object is being removed. A color change on a cloud archive goes to
 * the color check. Unused domestic volumes get file and size checks, and cloud volumes get a size
 * check only when VolumeSize changes. Each check builds a fresh validator, since the shown
 * validators keep no state between calls.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.System.Configuration.Controllers.Archives
{
	internal class ArchivePropertyValidator
	{
		private readonly IConfigurableObject _configurableObject;

		public ArchivePropertyValidator(IConfigurableObject configurableObject)
		{
			_configurableObject = configurableObject;
		}

		public void Validate(IBaseObjectDescriptor descriptor, ObjectPropertyChangedEventArgs eventArgs)
		{
			if (_configurableObject.CurrentState == ConfigurableObjectState.Removing)
			{
				return;
			}

			var propertyDescriptorWrapper = eventArgs.PropertyDescriptor;

			if (eventArgs.PropertyName == PropertyName.Color &&
			    _configurableObject.Type == DisplayableObjectType.CloudArchive)
			{
				var validator = new ArchiveColorValidator(_configurableObject);
				validator.Validate(propertyDescriptorWrapper);
				return;
			}

			// The domestic branch returns even for properties it ignores, so such descriptors
			// never reach the cloud-volume check below.
			var domesticVolume = descriptor as IUnusedArchiveDomesticVolume;
			if (domesticVolume != null)
			{
				validateBlockVolume(domesticVolume, propertyDescriptorWrapper.Name);
				return;
			}

			var cloudVolume = descriptor as IArchiveCloudVolume;
			if (cloudVolume != null && propertyDescriptorWrapper.Name == PropertyName.VolumeSize)
			{
				validateArchiveSize(cloudVolume);
			}
		}

		private void validateBlockVolume(
			IUnusedArchiveDomesticVolume unusedArchiveDomesticVolume, string changedPropertyName)
		{
			// A Volume or FileType change re-runs the size check as well, because the size rule
			// applies only to software-file volumes and the file type may just have switched.
			if (changedPropertyName == PropertyName.Volume ||
				changedPropertyName == PropertyName.FileType)
			{
				validateArchiveFile(unusedArchiveDomesticVolume);
				validateArchiveSize(unusedArchiveDomesticVolume);
			}
			else if (changedPropertyName == PropertyName.VolumeSize)
			{
				validateArchiveSize(unusedArchiveDomesticVolume);
			}
		}

		private void validateArchiveFile(IUnusedArchiveDomesticVolume unusedArchiveDomesticVolume)
		{
			var fileValidator = new ArchiveFileValidator(_configurableObject);
			fileValidator.Validate(unusedArchiveDomesticVolume);
		}

		private void validateArchiveSize(IUnusedArchiveDomesticVolume unusedArchiveDomesticVolume)
		{
			var sizeValidator = new ArchiveSizeValidator();
			sizeValidator.Validate(unusedArchiveDomesticVolume);
		}

		private void validateArchiveSize(IArchiveCloudVolume cloudVolume)
		{
			var sizeValidator = new ArchiveSizeValidator();
			sizeValidator.Validate(cloudVolume);
		}
	}
}
