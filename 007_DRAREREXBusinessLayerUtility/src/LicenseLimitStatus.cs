namespace DRAREREX.BusinessLayer.Utility
{
	/// <summary>
	/// Describes possible results of 
	/// <see cref="IProtectionItemLimiter"/> result status check.
	/// </summary>
	public enum LicenseLimitStatus
	{
		/// <summary>
		/// License restrictions are not exceeded
		/// </summary>
		LimitNotExceeded,
		/// <summary>
		/// License restrictions are exceeded
		/// </summary>
		LimitExceeded,
		/// <summary>
		/// Check fail
		/// </summary>
		CheckError
	}
}
