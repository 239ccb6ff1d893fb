using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading.Tasks;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Win32;

namespace DRAREREX.Framework.Joystick.Driver
{
	/// <summary>
	/// Driver of the network control panels that the device manager (DeviceManager.dll) finds: every panel found
	/// becomes a <see cref="JoystickDeviceIpint"/> with the given axes, started at once; a search runs at start and
	/// again whenever the device collection changes.
	/// </summary>
	internal class JoystickIpintDriver : DRAREREX.BusinessLayer.Contracts.IJoystickDriver
	{
		private const int NumberOfButtons = 100;

		[UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		private delegate void LogMessage(uint level, string file, uint line, string function, string message);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		private delegate void OnDeviceFound(string brand, string model, string firmware, string driverName, uint driverVersion, string lanAddress, string wanAddress, string mac, uint port);

		[DllImport("DeviceManager.dll"), SuppressUnmanagedCodeSecurity]
		private static extern IntPtr CreateDeviceManagerSettings(LogMessage logger, int level);

		[DllImport("DeviceManager.dll"), SuppressUnmanagedCodeSecurity]
		private static extern void DeleteDeviceManagerSettings(IntPtr settings);

		[DllImport("DeviceManager.dll"), SuppressUnmanagedCodeSecurity]
		private static extern IntPtr GetDeviceManager(IntPtr settings, uint loadType);

		[DllImport("DeviceManager.dll"), SuppressUnmanagedCodeSecurity]
		private static extern void ReleaseDeviceManager();

		[DllImport("DeviceManager.dll"), SuppressUnmanagedCodeSecurity]
		private static extern IntPtr CreateDeviceSearchHandler(OnDeviceFound onDeviceFound, IntPtr onDone, IntPtr onReportProgress, IntPtr onFailed);

		[DllImport("DeviceManager.dll"), SuppressUnmanagedCodeSecurity]
		private static extern void DeleteDeviceSearchHandler(IntPtr handler);

		[DllImport("DeviceManager.dll"), SuppressUnmanagedCodeSecurity]
		private static extern void IDeviceManager_StartSearch(IntPtr handler, bool continuous);

		private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<JoystickIpintDriver>();

		private readonly string[] _axes;
		private readonly INewDeviceService _newDeviceService;
		// Held in fields: the native library keeps pointers to them.
		private readonly LogMessage _logger;
		private readonly OnDeviceFound _onDeviceFound;
		private readonly IntPtr _settings;
		private readonly IntPtr _searchHandler;
		private readonly SourceCache<JoystickDeviceIpint, string> _devices = new SourceCache<JoystickDeviceIpint, string>(d => d.ProductName);
		private readonly Subject<IObservable<JoyInfoEventArgs>> _deviceStates = new Subject<IObservable<JoyInfoEventArgs>>();
		private readonly IObservable<JoyInfoEventArgs> _stateChanged;
		private readonly CompositeDisposable _cleanup;

		public JoystickIpintDriver(string[] axes, INewDeviceService newDeviceService)
		{
			_axes = axes;
			_newDeviceService = Guard.ArgumentNotNull(newDeviceService, nameof(newDeviceService));
			_logger = (level, file, line, function, message) => Log.Debug(message);
			_onDeviceFound = deviceFound;

			_settings = CreateDeviceManagerSettings(_logger, 0);
			_searchHandler = CreateDeviceSearchHandler(_onDeviceFound, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
			GetDeviceManager(_settings, 1);

			_stateChanged = _deviceStates.Merge().Publish().RefCount();
			SupportedDeviceCaps = _devices.Connect().Transform(d => (IJoyCaps)d).AsObservableCache();
			_newDeviceService.DeviceCollectionChanged += newDeviceService_DeviceCollectionChanged;

			_cleanup = new CompositeDisposable(
				SupportedDeviceCaps,
				Disposable.Create(() =>
				{
					_newDeviceService.DeviceCollectionChanged -= newDeviceService_DeviceCollectionChanged;
					_devices.Items.ForEach(d => { d.Stop(); d.Dispose(); });
					_devices.Dispose();
					_deviceStates.OnCompleted();
					ReleaseDeviceManager();
					DeleteDeviceSearchHandler(_searchHandler);
					DeleteDeviceManagerSettings(_settings);
				}));

			IDeviceManager_StartSearch(_searchHandler, false);
		}

		public IObservableCache<IJoyCaps, string> SupportedDeviceCaps { get; }

		public IObservable<JoyInfoEventArgs> StateChanged => _stateChanged;

		private void newDeviceService_DeviceCollectionChanged(object sender, EventArgs e)
		{
			IDeviceManager_StartSearch(_searchHandler, false);
		}

		private void deviceFound(string brand, string model, string firmware, string driverName, uint driverVersion,
			string lanAddress, string wanAddress, string mac, uint port)
		{
			// Leaves the native callback thread at once; a panel found again is skipped by its name.
			// Tasks may run concurrently, so the lookup and add run under a lock.
			Task.Factory.StartNew(() =>
			{
				lock (_devices)
				{
					if (_devices.Lookup(JoystickDeviceIpint.GetDeviceName(brand, model, lanAddress)).HasValue)
						return;
					var device = new JoystickDeviceIpint(_axes, NumberOfButtons, brand, model, firmware, driverName, driverVersion, lanAddress, wanAddress, mac, port);
					_deviceStates.OnNext(device.StateChanged);
					device.Start();
					_devices.AddOrUpdate(device);
				}
			});
		}

		public void Dispose()
		{
			_cleanup.Dispose();
		}
	}
}
