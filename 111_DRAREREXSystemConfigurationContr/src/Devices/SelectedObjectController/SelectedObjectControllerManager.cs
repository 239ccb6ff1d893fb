/*
 * Keeps at most one controller active for the object selected in the configuration panel and swaps
 * it when the selection changes. Select resolves a controller first, then calls Reset to release
 * the previous one, records the new object and starts or resumes the new controller. Ordinary
 * controllers come from SelectedObjectControllerFactory; they are started and subscribed to, and
 * Reset detaches and disposes them. Search-object controllers are cached instead: Reset suspends
 * them, a later selection of the same configurable object resumes them, and only Dispose releases
 * them. Events from a subscribed controller are re-raised from this manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.System.Configuration.Contracts.Devices;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
	public class SelectedObjectControllerManager
	{
		private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<SelectedObjectControllerManager>();

		#region FIELDS

		private readonly SelectedObjectControllerFactory _selectedObjectControllerFactory;
		/// <summary>
		/// Active controller; null when nothing is selected, or after Reset or Dispose.
		/// </summary>
		private ISelectedObjectController _controller;
		/// <summary>
		/// Displayable object the active controller belongs to; Select compares against it to skip
		/// reselecting the same object.
		/// </summary>
		private IDisplayableObject _currentObject;
		/// <summary>
		/// Search-object controllers created so far. They stay alive across selections so they can
		/// be suspended and resumed instead of rebuilt, and only Dispose empties the list.
		/// </summary>
		private readonly IList<SearchObjectController> _searchControllers;
		/// <summary>
		/// Used only to map a search object's Guid back to its configurable object when looking up
		/// the cache.
		/// </summary>
		private readonly IRootConfigurableObject _rootConfigurableObject;
		#endregion FIELDS

		#region CTOR
		public SelectedObjectControllerManager(SelectedObjectControllerFactory selectedObjectControllerFactory, IRootConfigurableObject rootConfigurableObject)
		{
			_selectedObjectControllerFactory = selectedObjectControllerFactory.ArgumentNotNull(nameof(selectedObjectControllerFactory));
			_rootConfigurableObject = rootConfigurableObject.ArgumentNotNull(nameof(rootConfigurableObject));
			_searchControllers = new List<SearchObjectController>();
		}
		#endregion CTOR

		#region PUBLIC MEMBERS

		/// <summary>
		/// Re-raised, with this manager as sender, when a controller subscribed in Select raises
		/// its own SelectObjectRequested.
		/// </summary>
		public event DataEventHandler<IConfigurableObject> SelectObjectRequested;

		/// <summary>
		/// Re-raised in the same way from the subscribed controller's ChangeCommandRequested,
		/// carrying the same command-name and command pair.
		/// </summary>
		public event DataEventHandler<Tuple<string, ICommand>> ChangeCommandRequested;

		public ISelectedObjectController SelectedObjectController
		{
			get
			{
				return _controller;
			}
		}

		/// <summary>
		/// Selecting an object that Equals the current one does nothing. A null argument skips
		/// controller lookup, but Reset still runs, so null clears the selection. The new
		/// controller is resolved before Reset, so it exists while the old one is still active.
		/// </summary>
		public void Select(IDisplayableObject selectedDisplayableObject)
		{
			if (_currentObject != null && _currentObject.Equals(selectedDisplayableObject))
			{
				return;
			}

			// Stays true only when a cached search controller is found. A search object seen for
			// the first time is built by getController and therefore takes the Start path below.
			var isSearchController = true;
			ISelectedObjectController controller = tryGetSearchObjectController(selectedDisplayableObject);
			if (controller == null && selectedDisplayableObject != null)
			{
				controller = getController(selectedDisplayableObject);
				isSearchController = false;
			}

			// Reset clears _currentObject, which is why the new object is assigned only after it.
			// Example: moving from camera A to relay B builds B's controller, disposes A's, then
			// starts B's.
			Reset();
			_currentObject = selectedDisplayableObject;
			// A null selection ends here, with nothing active after Reset.
			if (_currentObject == null || controller == null) return;
			// An object that is already disposed also leaves nothing active: the controller
			// resolved above is neither started nor stored.
			if (_currentObject is ICancelable currentObject && currentObject.IsDisposed)
				return;

			if (isSearchController)
			{
				// A cached search controller is resumed rather than started again, and no new
				// subscriptions are added for it.
				controller.As<SearchObjectController>().Resume();
			}
			else
			{
				// Start runs before the handlers are attached, so anything the controller raises
				// during Start is not forwarded.
				controller.Start();
				controller.SelectObjectRequested += controller_SelectObjectRequested;
				controller.ChangeCommandRequested += controller_ChangeCommandRequested;
			}

			_controller = controller;
		}

		/// <summary>
		/// The branch depends on the current object's type, not on the controller. For anything but
		/// a search object, both handlers are detached and the controller is disposed; for a search
		/// object, the controller is only suspended and stays in the cache. With no active
		/// controller it returns early and leaves _currentObject as it is.
		/// </summary>
		public void Reset()
		{
			if (_controller == null) return;
			if (_controller != null && _currentObject != null && _currentObject.Type != Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.SearchObject)
			{
				// Handlers come off before Dispose, so nothing the controller raises while
				// disposing reaches this manager's events.
				_controller.ChangeCommandRequested -= controller_ChangeCommandRequested;
				_controller.SelectObjectRequested -= controller_SelectObjectRequested;

				_controller.Dispose();
			}			
			else if (_controller is SearchObjectController controller)
			{
				controller.Suspend();
			}

			_currentObject = null;
			_controller = null;
		}

		/// <summary>
		/// Disposes every cached search controller and empties the cache, then clears the active
		/// references directly rather than through Reset.
		/// </summary>
		public void Dispose()
		{
			foreach (var controller in _searchControllers)
			{
				controller.Dispose();
			}
			_searchControllers.Clear();

			_currentObject = null;
			_controller = null;
		}
		#endregion PUBLIC MEMBERS

		/// <summary>
		/// Returns a cached controller only for a search object whose Guid resolves through the
		/// root. Matching compares the resolved configurable object with each cached controller's
		/// SelectedConfigurableObject, not the displayable object. Null input, other types, an
		/// unresolved Guid or no match all give null.
		/// </summary>
		private SearchObjectController tryGetSearchObjectController(IDisplayableObject selectedDisplayableObject)
		{
			if (selectedDisplayableObject == null ||
				selectedDisplayableObject.Type != Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.SearchObject)
			{
				return null;
			}

			var selectedObject = _rootConfigurableObject.GetItemByGuid(selectedDisplayableObject.Guid);
			if (selectedObject == null) return null;
			return _searchControllers.FirstOrDefault(controller => controller.SelectedConfigurableObject.Equals(selectedObject));
		}

		/// <summary>
		/// Maps the object's type to a factory method, and several types share one controller kind.
		/// Unknown types are logged at debug level and get the default grid controller, so every
		/// branch returns a newly built controller.
		/// </summary>
		private ISelectedObjectController getController(IDisplayableObject selectedDisplayableObject)
		{
			switch (selectedDisplayableObject.Type)
			{
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.Camera:
					return _selectedObjectControllerFactory.CreateCamera(selectedDisplayableObject);
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.IpServer:
					return _selectedObjectControllerFactory.CreateIpServer(selectedDisplayableObject);
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.CciAcfa:
					return _selectedObjectControllerFactory.CreateAcfa(selectedDisplayableObject);
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.CciInput:
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.CciMm:
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.CciDivar:
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.CciRrm:
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.CciPowerInput:
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.CciPower:
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.CciBatt:
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.CciLinkPower:
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.CciLinkLow:
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.CciLinkHi:
					return _selectedObjectControllerFactory.CreateAcfaDevice(selectedDisplayableObject);
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.Host:
					return _selectedObjectControllerFactory.CreateHost(selectedDisplayableObject);
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.Domain:
					return _selectedObjectControllerFactory.CreateDomain(selectedDisplayableObject);
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.SearchObject:
					// A new search controller is cached before Select starts it, so later
					// selections of the same configurable object find it through
					// tryGetSearchObjectController.
					var controller = _selectedObjectControllerFactory.CreateSearchObject(selectedDisplayableObject);
					_searchControllers.Add(controller);
					return controller;
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.Plugin:
					return _selectedObjectControllerFactory.CreatePlugin(selectedDisplayableObject);
				// Triggers and I/O devices go straight to the default grid controller.
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.Trigger:
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.IoDevice:
					return _selectedObjectControllerFactory.CreateDefaultController(selectedDisplayableObject);
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.NotifierTemplate:
					return _selectedObjectControllerFactory.CreateNotifierTemplate(selectedDisplayableObject);
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.NotifierControl1:
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.NotifierControl2:
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.NotifierControl3:
					return _selectedObjectControllerFactory.CreateNotifier(selectedDisplayableObject);
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.SpeakerTemplate:
					return _selectedObjectControllerFactory.CreateSpeakerTemplate(selectedDisplayableObject);
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.Microphone:
					return _selectedObjectControllerFactory.CreateMicrophone(selectedDisplayableObject);
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.Relay:
					return _selectedObjectControllerFactory.CreateRelay(selectedDisplayableObject);
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.IoDeviceChannel:
					return _selectedObjectControllerFactory.CreateIoDeviceChannel(selectedDisplayableObject);
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.UnattachedHost:
					return _selectedObjectControllerFactory.CreateUnattachedHost(selectedDisplayableObject);
				// Unattached I/O devices reuse the unattached-host controller.
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.UnattachedIoDevice:
					return _selectedObjectControllerFactory.CreateUnattachedHost(selectedDisplayableObject);
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.Telemetry:
					return _selectedObjectControllerFactory.CreateTelemetry(selectedDisplayableObject);
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.SensorsGroup:
					return _selectedObjectControllerFactory.CreateSensorsGroup(selectedDisplayableObject);
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.Sensor:
					return _selectedObjectControllerFactory.CreateSensor(selectedDisplayableObject);
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.TextEventSource:
					return _selectedObjectControllerFactory.CreateTextEventSource(selectedDisplayableObject);
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.EmbeddedContainer:
					return _selectedObjectControllerFactory.CreateEmbeddedStorage(selectedDisplayableObject);
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.Group:
					return _selectedObjectControllerFactory.CreateGroupController(selectedDisplayableObject, false);
				// These three related-object groups get a read-only group controller, unlike the
				// plain Group above.
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.CameraBlockRelatedObjectGroup:
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.EventsManagmentRelatedObjectGroup:
				case Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.CommandsManagmentRelatedObjectGroup:
					return _selectedObjectControllerFactory.CreateGroupController(selectedDisplayableObject, true);
				default:
					Log.Debug($"Unknown object type. Selected object = '{selectedDisplayableObject}'");
					return _selectedObjectControllerFactory.CreateDefaultController(selectedDisplayableObject);
			}
		}

		/// <summary>
		/// Forwards the request with this manager as sender and the same data, so the original
		/// sender is dropped.
		/// </summary>
		private void controller_SelectObjectRequested(object sender, DataEventArgs<IConfigurableObject> e)
		{
			SelectObjectRequested.Call(this, e.Data);
		}

		private void controller_ChangeCommandRequested(object sender, DataEventArgs<Tuple<string, ICommand>> e)
		{
			ChangeCommandRequested.Call(this, e.Data);
		}
	}
}
