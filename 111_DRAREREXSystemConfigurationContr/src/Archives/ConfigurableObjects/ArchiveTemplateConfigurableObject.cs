/*
 * Models an archive that is being added to a host in the configuration panel. The constructor gets
 * a factory method from the host's archive collection and wraps its creation parameters in a type
 * descriptor; property changes in the descriptor's children are routed through a validator. On
 * apply, each selected unused volume is resolved from a template to an actual file, resized if
 * requested, and added to the "Volumes" setting together with its format flag. The factory then
 * creates the archive. If creation fails, the exception is registered and the object goes back to
 * the Adding state.
 */
using System.Threading.Tasks;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Drarerex.Ngp.BusinessLayer.Configuration;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.Configuration.Controllers.Archives.Descriptors;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;

using IArchiveVolume = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog.Older.IArchiveVolume;

namespace DRAREREX.System.Configuration.Controllers.Archives.ConfigurableObjects
{
	public partial class ArchiveTemplateConfigurableObject : BaseConfigurableObject<IHost>, IColorable, IAttentionFormattingMessage,
		IEnumerable<RemoteFile>, IArchiveTemplateConfigurableObject
	{
		private readonly IConfigurableFactoryMethod _archiveFactoryMethod;
		private readonly ISettings _archiveSettings;
		private readonly ArchiveTemplateTypeDescriptor _descriptor;
		private readonly ArchivePropertyValidator _archiveValidator;

		public ArchiveTemplateConfigurableObject( IHost host )
			: base( host, String.Empty, StringResources.ArchiveConfigurationDialog_ArchiveTemplateCaption, DisplayableObjectType.ArchiveTemplate,
				ConfigurableObjectState.Adding )
		{
			_archiveFactoryMethod = Guard.ArgumentNotNull( host.Archives.CreateFactoryMethod(), "archiveFactoryMethod" );
			_archiveSettings = Guard.ArgumentNotNull( _archiveFactoryMethod.CreateParameters, "archiveSettings" );
			_descriptor = new ArchiveTemplateTypeDescriptor( _archiveSettings, host );
			// Subscribing before Descriptor is assigned sends property changes from nested volume
			// descriptors into OnObjectPropertyChanged, and so through the validator.
			_descriptor.ChildObjectPropertyChanged += descriptor_ChildObjectPropertyChanged;
			Descriptor = _descriptor;
			_archiveValidator = new ArchivePropertyValidator( this );
		}

		public string ArchiveName
		{
			get { return _descriptor.ArchiveName; }
		}

		public long GetSizeInBytes()
		{
			// Only selected IUnusedArchiveVolume entries count, so two selected volumes of 10 GB
			// and 5 GB next to an unselected one sum to 15 GB.
			return _descriptor.Volumes.OfType<IUnusedArchiveVolume>().Where( volume => volume.IsSelected ).Sum( volume => volume.ArchiveSizeInBytes );
		}

		public bool IsCreatingArchiveEmpty
		{
			get
			{
				// True only while adding and every volume has the Auto file type; with no volumes
				// at all, All returns true.
				if ( CurrentState == ConfigurableObjectState.Adding )
					return
						_descriptor.Volumes.All(
							descriptor => descriptor.FileType == ArchiveFileType.Auto );
				return false;
			}
		}

		protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
		{
			// A NotDefined template is moved to Removing with nothing created and without calling
			// the base apply.
			if ( CurrentState == ConfigurableObjectState.NotDefined )
			{
				CurrentState = ConfigurableObjectState.Removing;
				return;
			}
			try
			{
				// Returning here also skips the base apply call at the end of the method.
				if ( CurrentState != ConfigurableObjectState.Adding )
					return;
				// Returns null when the factory settings hold no usable "Volumes" dictionary;
				// volumes are then not added, but creation still runs.
				var newRemoteFiles = getRemoteFilesPropertyFromSettings();

				if ( newRemoteFiles != null )
				{
					// Cast rather than OfType, so a volume of another kind throws here and ends up
					// in the catch below.
					foreach ( var volume in _descriptor.Volumes.Cast<IUnusedArchiveVolume>().Where( volume => volume.IsSelected ) )
					{
						// Template files are turned into actual files first; a volume with no file
						// is skipped.
						var creatingFile = replaceTemplateToActualFileIfRequired( volume );
						if ( creatingFile == null )
							continue;
						if ( volume.ShouldChangeFileSize )
							creatingFile.SetSize( volume.ArchiveSizeInBytes );
						// A file that is already present is logged through Guard.LogAndFail, and
						// its existing format flag is kept.
						if ( !newRemoteFiles.Keys.Contains( creatingFile ) )
							newRemoteFiles.Add( creatingFile, volume.ShouldBeFormatted );
						else
							Guard.LogAndFail( "[ArchiveTemplateConfigurableObject]: The adding file already exists in the collection." );
					}
				}

				Log.Debug( "[ArchiveTemplateConfigurableObject]: Creating new archive" );
				AddAuditEvent( AuditEventFactory.CreateArchiveAddEvent( _descriptor.ArchiveName, BusinessObject.Name ) );
				_archiveFactoryMethod.Create();
				// After a successful Create, the object leaves the Adding state.
				CurrentState = ConfigurableObjectState.Removing;
			}
			catch ( Exception ex )
			{
				Guard.RegisterException( ex, "[ArchiveTemplateConfigurableObject]: Error while creating new archive." );
				// Returning to Adding keeps the template pending, so a later apply tries creation
				// again.
				CurrentState = ConfigurableObjectState.Adding;
			}
			await base.ProcessApplyChanges( progressTracker );
		}

		public override void CancelChanges()
		{
			// Like apply, cancel moves a NotDefined template straight to Removing.
			if ( CurrentState == ConfigurableObjectState.NotDefined )
			{
				CurrentState = ConfigurableObjectState.Removing;
				return;
			}
			base.CancelChanges();
		}

		public Color GetColor()
		{
			return _descriptor.ArchiveColor;
		}

		Color IColorable.Color => GetColor();

		public void SetColor( Color color )
		{
			_descriptor.ArchiveColor = color;
		}

		public string AttentionFormattingMessage()
		{
			// Lists every unused volume flagged for formatting, whether or not it is selected.
			if ( _descriptor != null )
				return AttentionMessageBuilder.AttentionFormattingMessage(
					_descriptor.Volumes.Where( checkIfVolumeMustBeFormatted ).ToList(), _descriptor.ArchiveName );
			return string.Empty;
		}

		public IEnumerator<RemoteFile> GetEnumerator()
		{
			// Yields files only for volumes that have a file and whose type is not Auto.
			return
				_descriptor.Volumes.Where( volume => volume.File != null && volume.FileType != ArchiveFileType.Auto ).Select(
					volume => volume.File ).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		protected override void OnParentChanged()
		{
			base.OnParentChanged();
			// Once attached to a parent, the archive takes the first unused color that
			// ArchiveColorValidator reports.
			if ( Parent != null )
			{
				var archiveColorValidator = new ArchiveColorValidator( this );
				SetColor( archiveColorValidator.GetFirstUnusedColor() );
			}
		}

		protected override void OnObjectPropertyChanged( IBaseObjectDescriptor descriptor,
			ObjectPropertyChangedEventArgs e )
		{
			// Validation runs before the base class raises its notification.
			_archiveValidator.Validate( descriptor, e );
			base.OnObjectPropertyChanged( descriptor, e );
		}

		private IDictionary<RemoteFile, bool> getRemoteFilesPropertyFromSettings()
		{
			// Takes the first settings property keyed "Volumes"; a missing entry, a null value or
			// a value of another type gives null.
			return
				_archiveSettings.SettingsDescriptor.Properties.Where( settingPair => settingPair.Key == "Volumes" )
					.Select( settingPair => _archiveSettings.PropertiesValue[ settingPair.Value ] ).Where( property => property != null )
					.Select( property => property.Value as IDictionary<RemoteFile, bool> ).FirstOrDefault();
		}

		private IEnumerable<IArchiveVolume> getNeedFormattingVolumes()
		{
			return _descriptor.Volumes.Where( checkIfVolumeMustBeFormatted );
		}

		/// <summary>
		/// Only unused volumes can require formatting.
		/// </summary>
		private bool checkIfVolumeMustBeFormatted( IArchiveVolume volume )
		{
			var unused = volume as IUnusedArchiveVolume;
			return unused != null && unused.ShouldBeFormatted;
		}

		private void descriptor_ChildObjectPropertyChanged( object sender,
			KeyValueDataEventArgs<IBaseObjectDescriptor, ObjectPropertyChangedEventArgs> e )
		{
			OnObjectPropertyChanged( e.Key, e.Value );
		}

		private RemoteFile replaceTemplateToActualFileIfRequired( IUnusedArchiveVolume volume )
		{
			var creatingFile = volume.File;
			var template = creatingFile as RemoteFileTemplate;
			if ( template != null )
			{
				creatingFile = template.GetOrCreateActualFile();
				// volume.File is assigned on the UI thread when required, while the actual file is
				// returned at once for use in apply.
				ServiceLocator.GetInstance<ISynchronizeInvoke>().SyncMarshalToUIThreadIfRequired( () => volume.File = creatingFile );
			}
			return creatingFile;
		}
	}
}
