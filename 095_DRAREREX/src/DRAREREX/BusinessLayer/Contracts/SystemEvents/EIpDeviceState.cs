/*
 * IP device states numbered implicitly from IPDS_CONNECTED at 0 to IPDS_DeviceConfigurationChanged
 * at 11, so inserting a member renumbers every later one.
 */
namespace DRAREREX.BusinessLayer.Contracts.SystemEvents
{
	public enum EIpDeviceState
	{
		IPDS_CONNECTED,
		IPDS_IPINT_INTERNAL_FAILURE,
		IPDS_DISCONNECTED,
		IPDS_SIGNAL_RESTORED,
		IPDS_SIGNAL_LOST,
		IPDS_AUTHORIZATION_FAILED,
		IPDS_ACCEPT_SETTINGS_FAILURE,
		IPDS_REBOOTED,
		IPDS_NETWORK_FAILURE,
		IPDS_CONNECTION_ERROR,
		IPDS_SerialNumberValidationFailed,
        IPDS_DeviceConfigurationChanged
	}
}
