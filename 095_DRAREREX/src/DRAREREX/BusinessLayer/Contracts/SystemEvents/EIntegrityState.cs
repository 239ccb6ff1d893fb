namespace DRAREREX.BusinessLayer.Contracts.SystemEvents
{
	/// <summary>
	/// Current state of system integrity
	/// </summary>
	public enum EIntegrityState
	{
		/// <summary>
		/// Unknown is 0, the default before a check has run.
		/// </summary>
		SI_UNKNOWN,
		SI_COMPROMISED,
		SI_TRUSTED,
	}
}
