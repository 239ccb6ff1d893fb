using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts
{
	/// <summary>
	/// Ordered child items of a list, tree or combo box.
	/// </summary>
	public interface IItemCollection : IList<IItem>
	{
	}
}
