using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Security
{
	public abstract partial class BaseSecurityManager<T>
	{
		/// <summary>
		/// Queues a reload of the security configuration, as a server change notice does: it runs after the reloads already queued.
		/// </summary>
		public void UpdateSecurityConfigurationDelayed()
		{
			_reloadConfigRequested.OnNext(new TaskCompletionSource<bool>());
		}
	}
}
