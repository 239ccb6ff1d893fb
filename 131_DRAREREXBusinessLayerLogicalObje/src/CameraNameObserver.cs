/*
 * Tracks a camera's display id and name in the form shown to the user, starting from placeholder
 * values. The constructor fills them once from the camera and subscribes to the camera's display
 * name changes. Each change reads the camera's identity on the raising thread, then applies it on
 * the UI thread through fillDisplayName. fillDisplayName parses the id into DisplayIdInt with
 * CameraAdapterComparer, formats both names through the naming service, marks the observer
 * initialized and raises DisplayNameChanged. Dispose removes the camera subscription.
 */
using System;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
	public class CameraNameObserver : IDisposable
	{
		private readonly ICamera _camera;
		private readonly IObjectNamingService _namingService;
		private CameraIdentity _identity;

		/// <exception cref="ArgumentNullException"><paramref name="camera"/> is <see langword="null" />.</exception>
		public CameraNameObserver(ICamera camera)
		{
			_namingService = ServiceLocator.GetInstance<IObjectNamingService>();
			_camera = camera;
			Name = _camera.Name;
			// The placeholders must be set before getCameraIdentity runs, because a "hosts/" name
			// falls back to the current DisplayName and DisplayId, which gives this text and "0"
			// on the first call.
			DisplayName = StringResources.VideoFrame_NoContentUpdated;
			DisplayId = "0";
			DisplayIdWithName = DisplayName;
			DisplayIdInt = 0;
			_identity = getCameraIdentity();
			fillDisplayName(_identity);
			_camera.DisplayNameChanged += camera_DisplayNameChanged;
		}

		public event DataEventHandler<string> DisplayNameChanged;

		public bool IsInitialized { get; private set; }
		public string Name { get; private set; }
		public string DisplayName { get; private set; }
		public string DisplayId { get; private set; }
		public decimal DisplayIdInt { get; private set; }
		public string DisplayIdWithName { get; private set; }

		public void Dispose()
		{
			_camera.DisplayNameChanged -= camera_DisplayNameChanged;
		}

		private void camera_DisplayNameChanged(object sender, EventArgs e)
		{
			// The identity is read here and then passed along, so the UI-thread fill uses the
			// snapshot taken when the event fired.
			var cameraIdentity = getCameraIdentity();

			var uiInvoker = ServiceLocator.GetInstance<ISynchronizeInvoke>();
			uiInvoker.AsyncMarshalToUIThreadIfRequiredCallActionAlways(fillDisplayName, cameraIdentity);
		}

		private CameraIdentity getCameraIdentity()
		{
			var identity = _camera.DisplayName;
			var id = _camera.DisplayId;

			// Является ли данный слой камеры виртуальным (workaround для того,чтобы красиво отображалься имена камер в отчетах и аудитах)
			if (identity.StartsWith("hosts/"))
			{
				// A virtual-layer name keeps the values already shown instead of the raw "hosts/"
				// text.
				identity = DisplayName;
				id = DisplayId;
			}

			return new CameraIdentity { DisplayId = id, DisplayName = identity };
		}

		private void fillDisplayName(CameraIdentity cameraIdentity)
		{
			// An empty or unparseable id gives 0, so such cameras sort first under
			// CameraAdapterComparer.
			DisplayIdInt = CameraAdapterComparer.ConvertStringToDecimal(cameraIdentity.DisplayId);
			DisplayName = _namingService.GetDisplayNameWithoutId(_camera, cameraIdentity.DisplayName);
			DisplayIdWithName = _namingService.GetShortDisplayName(_camera, cameraIdentity.DisplayId, cameraIdentity.DisplayName);
			DisplayId = cameraIdentity.DisplayId;
			IsInitialized = true;
			onDisplayNameChanged(DisplayName);
		}

		private void onDisplayNameChanged(string name)
		{
			var temp = DisplayNameChanged;
			if (temp != null)
				temp(this, new DataEventArgs<string>(name));
		}
	}
}
