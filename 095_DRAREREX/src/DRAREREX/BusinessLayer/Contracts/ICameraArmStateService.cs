/*
 * Tracks camera arm states: StateChanged streams ArmStateComponent updates, Watch yields arm-state
 * values for an access point given an armed flag, and SetState assigns a camera's state.
 */
using System;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.BusinessLayer.Contracts
{
	public interface ICameraArmStateService : IDisposable
	{
		IObservable<ArmStateComponent> StateChanged { get; }
		IObservable<CameraArmStateEvent.Types.ECameraArmState> Watch(string accessPoint, bool armed);
		void SetState(ICameraAdapter camera, CameraArmStateEvent.Types.ECameraArmState state);
	}
}
