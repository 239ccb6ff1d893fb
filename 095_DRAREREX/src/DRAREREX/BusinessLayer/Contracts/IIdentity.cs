/*
 * Exposes a single read-only name.
 */
namespace DRAREREX.BusinessLayer.Contracts
{
	public interface IIdentity
	{
		string Name { get; }
	}
}
