// Stand-in for System.ServiceProcess.ServiceController (the Windows service control manager, a host these machines
// lack): the members TrayTool (140) calls. A service's state is the one the net.exe stand-in (stubs/net) recorded at
// its last start or stop, in $NET_SERVICES/<service> (default ~/.net); a service with none is not installed here.
namespace System.ServiceProcess
{
	using System.IO;

	public class ServiceController : IDisposable
	{
		private readonly string _name;

		public ServiceController(string name)
		{
			_name = name;
		}

		public ServiceControllerStatus Status
		{
			get
			{
				var file = Path.Combine(Environment.GetEnvironmentVariable("NET_SERVICES") ??
					Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".net"), _name);
				if (!File.Exists(file))
					throw new InvalidOperationException($"Service {_name} was not found on computer '.'.");
				return (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), File.ReadAllText(file).Trim());
			}
		}

		public void Dispose()
		{
		}
	}

	public enum ServiceControllerStatus
	{
		Stopped = 1,
		StartPending = 2,
		StopPending = 3,
		Running = 4,
		ContinuePending = 5,
		PausePending = 6,
		Paused = 7
	}
}
