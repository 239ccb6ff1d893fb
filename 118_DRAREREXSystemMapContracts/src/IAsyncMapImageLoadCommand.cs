/*
 * Contract for loading a map image resource asynchronously for a given map id, cancellable through
 * the token.
 */
namespace DRAREREX.System.Map.Contracts
{
	using DRAREREX.BusinessLayer.Contracts.Map;
	using global::System.Threading;
	using global::System.Threading.Tasks;

	public interface IAsyncMapImageLoadCommand
	{
		Task<IMapImageResource> LoadMapImageAsync(global::System.Guid mapId, CancellationToken token);
	}
}
