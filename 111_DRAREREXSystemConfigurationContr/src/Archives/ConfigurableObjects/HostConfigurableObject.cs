/*
 * Models a host node in the archive configuration tree. It watches the status of each child so
 * that a new archive template can be created only while no child template is still in the Adding
 * state. Its descriptor holds per-camera default archive choices, and apply writes the modified
 * ones back to the cameras; children are not applied through this node. It also refreshes
 * file-system data and repairs camera defaults that point to unbound archives.
 */
using System.Threading.Tasks;
using System;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.System.Configuration.Controllers.Archives.Descriptors;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.System.Configuration.Controllers.Archives.ConfigurableObjects
{
	/// <summary>
	/// Implemented by objects whose properties depend on the host file system and can be refreshed.
	/// </summary>
	public interface IFileSystemDependentObject
	{
		void UpdateFileSystemDependentProperties( bool forceUpdate );
	}

	public class HostConfigurableObject : BaseConfigurableObject<IHost>, IFileSystemDependentObject
	{
		private readonly IHost _host;
		private HostDefaultArchivesTypeDescriptor _descriptor;
		/// <summary>
		/// Holds one status subscription per child; it is disposed on removal so a removed child no
		/// longer affects availability.
		/// </summary>
		private readonly global::System.Collections.Generic.Dictionary<IConfigurableObject, IDisposable> _childStateWatches =
			new global::System.Collections.Generic.Dictionary<IConfigurableObject, IDisposable>();

		public HostConfigurableObject( IHost host, string displayId, string displayName )
			: base( host, displayId, displayName, DisplayableObjectType.Host )
		{
			_host = Guard.ArgumentNotNull( host, "host" );
			SetArchiveCreationAvailability();
		}

		public override void AddChild( IConfigurableObject configurableObject )
		{
			base.AddChild( configurableObject );
			// Each status change of the child re-evaluates whether a new archive template may be
			// created.
			_childStateWatches[configurableObject] = configurableObject.StatusChanged.Subscribe( child => child_StateChanged( child, EventArgs.Empty ) );
			SetArchiveCreationAvailability();
		}

		public override void RemoveChild( IConfigurableObject configurableObject, bool resetParent = true )
		{
			IDisposable childStateWatch;
			if ( _childStateWatches.TryGetValue( configurableObject, out childStateWatch ) )
			{
				childStateWatch.Dispose();
				_childStateWatches.Remove( configurableObject );
			}
			// true is always passed, so the parent is reset whatever resetParent was.
			base.RemoveChild( configurableObject, true );
			SetArchiveCreationAvailability();
		}

		private void setDefaultArchiveIfChanged()
		{
			if ( _descriptor == null )
				return;
			// Only camera descriptors reporting IsModified are written back to their cameras.
			foreach (
				var descriptor in
					_descriptor.CameraDefaultArchives.Where( d => d.IsModified() ) )
				descriptor.Camera.Camera.DefaultArchive = descriptor.DefaultArchive;
		}

		protected override IBaseObjectDescriptor CreateDescriptorBy( string name )
		{
			// The name is ignored; the reference is kept for apply and UpdateDescriptors.
			return _descriptor = new HostDefaultArchivesTypeDescriptor( _host );
		}

		protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
		{
			setDefaultArchiveIfChanged();
			await base.ProcessApplyChanges( progressTracker );
		}

		public override void UpdateDescriptors()
		{
			if ( _descriptor != null )
				_descriptor.Update();
		}

		public void UpdateFileSystemDependentProperties( bool forceUpdate )
		{
			_host.FileSystem.UpdateChildFiles();
			_host.FileSystem.UpdateChildFolders();
			Descriptor.Update( Descriptor.WrappedObject );
		}

		public void SetArchiveCreationAvailability()
		{
			SetChildCreationAvailability( DisplayableObjectType.ArchiveTemplate, isCreationArchiveAvailable() );
		}

		/// <summary>
		/// Left empty, so the host's apply does not cascade to its children.
		/// </summary>
		protected override async Task ApplyChangesForChildren(IApplyChangesProgressTracker progressTracker)
		{
		}

		public void EnsureDefaultArchiveOfCameras()
		{
			foreach ( var camera in _host.Cameras )
			{
				var cameraName = camera.Name;
				var archives =
					_host.Archives.Where( archive => archive.GetBinding<IStorageArchiveBinding>( cameraName ) != null ).ToArray();
				// A camera with no default and bound archives A and B gets A; a camera whose
				// default is no longer bound gets the first bound archive, or null if there are
				// none.
				if ( camera.DefaultArchive == null && archives.Any() || camera.DefaultArchive != null && !archives.Contains( camera.DefaultArchive ) )
				{
					camera.DefaultArchive = archives.FirstOrDefault();
				}
			}
		}

		private void child_StateChanged( object sender, EventArgs e )
		{
			SetArchiveCreationAvailability();
		}

		private bool isCreationArchiveAvailable()
		{
			// False while any archive template child is still Adding, which blocks a second
			// template.
			return !Children.Any( o => o.DisplayableObject.Type == DisplayableObjectType.ArchiveTemplate && o.CurrentState == ConfigurableObjectState.Adding );
		}
	}
}
