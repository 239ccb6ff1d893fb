using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.Common
{
	/// <summary>
	/// Control of the client by an external application (external setup mode), served through the REST API.
	/// </summary>
	public interface IManagementApi
	{
		ApplicationState State { get; set; }
		string StateDescription { get; set; }
		string Server { get; set; }
		int Port { get; set; }
		string ClusterNodeName { get; set; }
		string Login { get; set; }
		string Password { get; set; }

		event DataEventHandler<AuthenticateParams> OnAuthenticate;

		void SetReady(bool value, string description = "");
		AuthenticateResult Authenticate(AuthenticateParams authenticateParams);
		void MonitorSetup(MonitorSetupParams monitorsSetupParams);
		void MonitorActivate(MonitorActivateParams monitorsActivateParams);
		void MonitorCamAction(MonitorCamActionParams monitorCamActionParams);
		void Shutdown();
	}
}
