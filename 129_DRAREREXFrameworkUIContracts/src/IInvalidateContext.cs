/*
 * Contract for an object that can be marked invalidated and queried for that state.
 */
namespace DRAREREX.Framework.UI.Contracts
{
	public interface IInvalidateContext
	{
		bool IsInvalidated { get; }
		void Invalidate();
	}
}
