namespace DRAREREX.BusinessLayer.Contracts
{
	public partial interface ICriterion
	{
		/// <summary>
		/// Whether the criterion can look for abandoned objects (the older MomentQuest editor's object type view
		/// offers them then).
		/// </summary>
		bool IsAbandonedObjectAvailable { get; }
	}
}
