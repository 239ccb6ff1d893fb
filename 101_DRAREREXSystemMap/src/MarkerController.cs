/*
 * Base for controllers that tie one named component to its marker on the map scene. The
 * constructor validates its dependencies and subscribes to camera arm state, video channel,
 * display-name and configuration events. It then sets the marker title at once, and Dispose
 * removes the same subscriptions and clears the references. Derived classes supply how state is
 * pushed to the scene, how the marker is removed and how a context menu is shown. The handlers
 * here call back into UpdateMarkerState when the related camera or its video changes. The marker
 * title shows the display name with or without the component ID, following the ShowCameraId UI
 * option.
 */
namespace DRAREREX.System.Map
{
	using global::System;
	using global::System.ComponentModel;
	using global::System.Drawing;
	using BusinessLayer.Contracts;
	using BusinessLayer.Contracts.LogicalObjects;
	using BusinessLayer.Contracts.Domain;
	using Contracts;
	using Framework.BaseUtils;
	using Framework.UI.Contracts.GraphicControls.VideoChannel;
	using garvito.ngp.BusinessLayer;
	using Framework.Utility;
	using Framework.UI.Utility;
	using Framework.Utility.DependencyInjector;
	using Video.Contracts.Controls.Monitor;

	public abstract class MarkerController<T>: IMarkerController where T : class, IFriendlyNamedComponent
	{
		#region Private members

		/// <summary>
		/// Cached copy of the ShowCameraId UI option, compared on configuration changes so the
		/// title is rebuilt only when the option flips.
		/// </summary>
		private bool _showComponentId;

		#endregion

		#region Protected members

		protected IVideoMonitorView VideoMonitorView { get; private set; }

		protected IVideoChannelCollection VideoChannelCollection { get; private set; }

		protected IBusinessLayerProvider BusinessLayerProvider { get; private set; }

		protected IMapScene MapScene { get; private set; }

		protected ISynchronizeInvoke SyncInvoke { get; private set; }

		protected ICameraAdapter RelatedCamera { get; private set; }

		/// <summary>
		/// Set last in Dispose; checked by handlers and overrides that can still fire after the
		/// references they use are cleared.
		/// </summary>
		protected bool IsDisposed { get; private set; }

		protected T Component { get; private set; }

		protected IObjectNamingService NamingService { get; private set; }

		#endregion

		#region Constructors

		protected MarkerController(
			T component, ICameraAdapter cameraAdapter, IBusinessLayerProvider businessLayerProvider,
			IVideoMonitorView videoMonitorView, IMapScene mapScene)
		{
			BusinessLayerProvider = businessLayerProvider.ArgumentNotNull("businessLayerProvider");

			// videoMonitorView must not be null, because its channel collection is read on the
			// next line.
			VideoMonitorView = videoMonitorView;
			VideoChannelCollection = videoMonitorView.ChannelCollection;
			MapScene = mapScene.ArgumentNotNull("mapScene");
			SyncInvoke = ServiceLocator.GetInstance<ISynchronizeInvoke>().ArgumentNotNull("SyncInvoke");

			RelatedCamera = cameraAdapter;

			Component = component.ArgumentNotNull("component");
			NamingService = ServiceLocator.GetInstance<IObjectNamingService>().ArgumentNotNull("IObjectNamingService");

			if (RelatedCamera != null)
				RelatedCamera.ArmStateChanged += zone_ArmedStateChanged;

			VideoChannelCollection.ChannelRemoved += channelCollectionChanged;
			VideoChannelCollection.ChannelAdded += channelCollectionChanged;
			VideoChannelCollection.ChannelVideoSourceChanged += channelCollection_ChannelVideoSourceChanged;

			BusinessLayerProvider.ComponentPropertiesChangedObserver.DisplayNameChanged += componentPropertiesChangedObserver_DisplayNameChanged;
			_showComponentId = BusinessLayerProvider.MainConfigurationManager.UIOptions.ShowCameraId;
			BusinessLayerProvider.MainConfigurationManager.ConfigurationChanged += configurationManager_ConfigurationChanged;

			// Runs last because it needs NamingService, Component and MapScene, all of which are
			// assigned above.
			updateMarkerTitleAndToolTip();
		}

		#endregion

		#region Public methods

		public bool IsRelatedToCamera(string cameraName)
		{
			// False after disposal or when the controller was created without a camera.
			return !IsDisposed && RelatedCamera != null && RelatedCamera.Name == cameraName;
		}

		bool IMarkerController.IsRelatedToComponent(string cameraName) => IsRelatedToCamera(cameraName);

		/// <summary>
		/// This generation keeps no entity of its marker to move: the scene places the marker from the marker's own
		/// position.
		/// </summary>
		void IMarkerController.SetRelativePosition(Axiom.Math.Vector3 relativePosition)
		{
			throw new NotSupportedException("The older marker controller keeps no marker entity to move.");
		}

		public abstract void UpdateMarkerState();

		public abstract void RemoveMarkerFromScene();

		public abstract void ShowContextMenu(Point mouseLocation);

		public virtual void Dispose()
		{
			if (IsDisposed) return;

			if (RelatedCamera != null)
			{
				RelatedCamera.ArmStateChanged -= zone_ArmedStateChanged;
				RelatedCamera = null;
			}

			VideoChannelCollection.ChannelRemoved -= channelCollectionChanged;
			VideoChannelCollection.ChannelAdded -= channelCollectionChanged;
			VideoChannelCollection.ChannelVideoSourceChanged -= channelCollection_ChannelVideoSourceChanged;

			VideoChannelCollection = null;

			BusinessLayerProvider.MainConfigurationManager.ConfigurationChanged -= configurationManager_ConfigurationChanged;
			BusinessLayerProvider.ComponentPropertiesChangedObserver.DisplayNameChanged -= componentPropertiesChangedObserver_DisplayNameChanged;
			BusinessLayerProvider = null;
			MapScene = null;
			SyncInvoke = null;

			Component = null;

			IsDisposed = true;
		}

		#endregion

		#region Private methods

		private void updateMarkerTitleAndToolTip()
		{
			string markerTitle;
			// For example, with ShowCameraId on, the title comes from GetDisplayName; turning the
			// option off switches the title to GetDisplayNameWithoutId on the next UI
			// configuration change.
			if (_showComponentId)
			{
				markerTitle = NamingService.GetDisplayName(Component);
			}
			else
			{
				markerTitle = NamingService.GetDisplayNameWithoutId(Component);
			}

			MapScene.SetMarkerTitleAndToolTip(Component.Name, markerTitle);
		}

		private void channelCollectionChanged(object sender, DataEventArgs<IVideoChannel> e)
		{
			// Adding or removing a channel refreshes state only when that channel's camera is the
			// related one.
			updateMarkerStateIfRelatedCameraStateChanged(e.Data.Camera.Name);
		}

		private void zone_ArmedStateChanged(object sender, EventArgs e)
		{
			// Arm state changes update the marker asynchronously through CallHelper.AsyncInvoke.
			CallHelper.AsyncInvoke(UpdateMarkerState);
		}

		private void updateMarkerStateIfRelatedCameraStateChanged(string nameOfChangedCamera)
		{
			if (IsRelatedToCamera(nameOfChangedCamera))
				UpdateMarkerState();
		}

		private bool isRelatedToComponent(IFriendlyNamedComponent component)
		{
			// Components are matched by name, not by reference.
			return !IsDisposed && component != null && component.Name == Component.Name;
		}

		void componentPropertiesChangedObserver_DisplayNameChanged(object sender, DataEventArgs<IFriendlyNamedComponent> e)
		{
			if (isRelatedToComponent(e.Data))
				updateMarkerTitleAndToolTip();
		}

		private void channelCollection_ChannelVideoSourceChanged(object sender, DataEventArgs<IVideoChannel> e)
		{
			// Unlike adding or removing a channel, a video source change refreshes state for every
			// channel, whether its camera is related or not.
			UpdateMarkerState();
		}

		private void configurationManager_ConfigurationChanged(
			object sender, DataEventArgs<BusinessLayer.Contracts.Configuration.ConfigurationSettingsGroup> e)
		{
			// Other settings groups are ignored; only the UI group can change ShowCameraId.
			if (e.Data == BusinessLayer.Contracts.Configuration.ConfigurationSettingsGroup.UI)
			{
				bool showComponentId = BusinessLayerProvider.MainConfigurationManager.UIOptions.ShowCameraId;
				if (showComponentId != _showComponentId)
				{
					_showComponentId = showComponentId;
					updateMarkerTitleAndToolTip();
				}
			}
		}

		#endregion
	}
}
