/*
 * Checks the file of an unused domestic archive volume and sets or clears an error on its Volume
 * property. Validate runs three checks in order and reports only the first that fails. The first
 * two are an empty name and invalid path characters, and both apply only to software-file volumes.
 * The third asks whether another archive already uses the same path. It walks the non-removing
 * archives and cloud archives under the domain that contains the configured object, and it
 * collects their volume files lazily, so the search stops at the first match.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DynamicData.Kernel;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.System.Configuration.Controllers.Archives
{
	/// <summary>
	/// Архив мультимедиа (Валидатор файла архива)
	/// </summary>
	public class ArchiveFileValidator
	{
		/// <summary>
		/// Starting point for finding the domain to search; its Parent also decides which non-SMB
		/// volumes count as conflicts.
		/// </summary>
		private readonly IConfigurableObject _configurableObjectToValidate;

		/// <summary>
		/// Архив мультимедиа - Конструктор валидатора файла архива
		/// </summary>
		/// <param name="configurableObjectToValidate">Проверяемый объект</param>
		public ArchiveFileValidator(IConfigurableObject configurableObjectToValidate)
		{
			_configurableObjectToValidate = Guard.ArgumentNotNull(configurableObjectToValidate, "configurableObjectToValidate");
		}

		/// <summary>
		/// Архив мультимедиа - Валидация неиспользуемого тома
		/// </summary>
		/// <param name="unusedArchiveDomesticVolume">Проверяемый неиспользуемый том архива</param>
		public void Validate(IUnusedArchiveDomesticVolume unusedArchiveDomesticVolume)
		{
			// A missing file becomes an empty name, so the empty-name branch catches it for
			// software-file volumes and the messages never receive null.
			var fileName = unusedArchiveDomesticVolume.File == null
				? string.Empty
				: unusedArchiveDomesticVolume.File.Name;

			// Nothing happens when the volume exposes no Volume property; every outcome, including
			// the reset, targets that one descriptor.
			unusedArchiveDomesticVolume[PropertyName.Volume].IfHasValue(propertyDescriptor =>
			{               
				if (unusedArchiveDomesticVolume.FileType == ArchiveFileType.SoftwareFile &&
					checkIfFilePathIsEmpty(fileName))
				{
					propertyDescriptor.SetError(StringResources.ArchiveFileValidator_ArchiveFileNameIsEmpty,
						unusedArchiveDomesticVolume.File);
				}
				else if (unusedArchiveDomesticVolume.FileType == ArchiveFileType.SoftwareFile &&
						 checkIfFilePathContainsIncorrectCharacters(fileName))
				{
					propertyDescriptor.SetError(StringResources.ArchiveFileValidator_ArchiveFileNameContainsIncorrectCharactersFormat(fileName),
						unusedArchiveDomesticVolume.File);
				}
				else if (isUsedVolumeFile(unusedArchiveDomesticVolume))
				{
					propertyDescriptor.SetError(StringResources.ArchiveFileValidator_ArchiveFileInUseErrorFormat(fileName),
						unusedArchiveDomesticVolume.File);
				}
				else
				{
					propertyDescriptor.ResetError();
				}
			});
		}
		
		private static bool checkIfFilePathIsEmpty(string filePath)
		{
			return string.IsNullOrEmpty(filePath);
		}

		private static bool checkIfFilePathContainsIncorrectCharacters(string filePath)
		{
			// Uses the path character set, not the file-name set, so directory separators in the
			// name are accepted.
			return filePath.Any(c => Path.GetInvalidPathChars().Contains(c));
		}

		private bool isUsedVolumeFile(
			IUnusedArchiveDomesticVolume validatingDomesticVolume)
		{
			var otherArchivesFile = getAllOtherArchivesVolumeFiles(validatingDomesticVolume);
			var validatedFile = validatingDomesticVolume.File;
			// Both paths lose backslashes at each end and are expanded the same way, so D:\Arch\
			// and D:\Arch compare equal; the reference check skips the validated file's own
			// instance.
			return validatedFile != null &&
				   otherArchivesFile.Any(o => o != null && o != validatedFile &&
					   Path.GetFullPath(o.Path.Trim('\\')) ==
					   Path.GetFullPath(validatedFile.Path.Trim('\\')));
		}

		private IEnumerable<Norvivio.Bl.Config.FileInfo> getAllOtherArchivesVolumeFiles(
			IUnusedArchiveDomesticVolume validatedDomesticVolume)
		{
			// The search starts from the Domain ancestor, so archives in sibling branches of the
			// same domain are included.
			var allArchiveConfigurableObject = _configurableObjectToValidate
			    .GetParentOfType(DisplayableObjectType.Domain, false)
				.GetAllItemCollection()
				.Where(item => item.Type == DisplayableObjectType.Archive ||
							   item.Type == DisplayableObjectType.CloudArchive);

			foreach (var archive in allArchiveConfigurableObject.Where(o => !checkObjectIsRemovedState(o)))
			{
				var archiveTypeDescriptor = archive.BusinessObject.As<IBaseArchiveTypeDescriptor>();				
                var allVolumes = archiveTypeDescriptor.VolumeCollection.OfType<IArchiveDomesticVolume>();			
				var domesticVolume = allVolumes.Where(v => v.File != null);
				foreach (var volume in domesticVolume)
				{
					if (volume != validatedDomesticVolume)
					{
						// SMB share volumes conflict across the whole domain; other volumes
						// conflict only when their archive has the same parent as the configured
						// object.
						if (volume.IsSmbShare || archive.Parent == _configurableObjectToValidate.Parent)
						{
							yield return volume.File;
						}
					}
				}
			}
		}

		private bool checkObjectIsRemovedState(IConfigurableObject configurableObject)
		{
			return configurableObject.CurrentState == ConfigurableObjectState.Removing;
		}
	}
}
