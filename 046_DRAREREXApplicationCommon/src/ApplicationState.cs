namespace DRAREREX.Application.Common
{
	/// <summary>
	/// State of the client as the management API reports it to an external controlling application.
	/// </summary>
	public enum ApplicationState
	{
		Uninitialized,
		Unlogged,
		Authenticating,
		Logged,
		Ready,
	}
}
