/*
 * Has one operation: making its underlying context the current one.
 */
namespace DRAREREX.Framework.UI.Contracts
{
	public interface ISynchronizeContext
	{
		void MakeCurrent();
	}
}
