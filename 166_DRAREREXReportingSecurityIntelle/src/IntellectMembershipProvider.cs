namespace DRAREREX.Reporting.Security.Intellect
{
	/// <summary>
	/// The sign-in of the video-surveillance system's users. Only the name its anonymous user signs in under is
	/// used so far: the report system gives that user a role group of its own.
	/// </summary>
	public class IntellectMembershipProvider
	{
		public const string AnonymousUser = "anonymous";
	}
}
