namespace DRAREREX.Application.Common
{
	/// <summary>
	/// What follows the demo-licence notice shown after a connection.
	/// </summary>
	internal enum DemoCheckResult
	{
		Continue,
		BackToLoginScreen,
		ActivationToolLaunched,
	}
}
