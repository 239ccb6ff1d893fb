using System;

namespace DRAREREX.BusinessLayer.Contracts
{
	public partial interface ILayoutManager
	{
		/// <summary>
		/// Raised when IsFavoriteLayoutEnabled changes (the older object tree panel, 133 ObjectTreePanel, redraws its
		/// check boxes as stars).
		/// </summary>
		event EventHandler FavoriteLayoutEnableChanged;
	}
}
