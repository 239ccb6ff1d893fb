/*
 * Map scene context menu contract that requests removing a map by id or changing map image
 * properties, and takes sensor and relay collections.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.System.Map.Contracts
{
	using Framework.Utility;

	public interface IMapSceneContextMenuProcessor : IBaseContextMenuProcessor
	{
		event DataEventHandler<Guid> RequestToRemoveMap;

		event EventHandler RequestToChangeMapImageProperties;

		void SetAvailableEquipment(IEnumerable<IRay> sensorCollection, IEnumerable<IRelay> relayCollection);
	}
}
