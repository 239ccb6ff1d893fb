using garvito.ngp.BusinessLayer;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.BusinessLayer.Contracts
{
	/// <summary>
	/// Raises property level changes, as opposed to the collection changes of
	/// IComponentCollectionChangedObserver.
	/// </summary>
	public interface IComponentPropertiesChangedObserver
	{
		/// <summary>
		/// Произошло изменение конфигурации
		/// </summary>
		event DataEventHandler<object> ConfigurationChanged;

		/// <summary>
		/// IsActivated of any IComponent has changed
		/// </summary>
		event DataEventHandler<IActivatedComponent> IsActivatedChanged;

		/// <summary>
		/// DisplayName of any IFriendlyNamedComponent has changed
		/// </summary>
		event DataEventHandler<IFriendlyNamedComponent> DisplayNameChanged;
	}
}
