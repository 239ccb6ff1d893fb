/*
 * A joystick driver with a cache of supported device capabilities keyed by string and a stream of
 * state changes.
 */
using DynamicData;
using System;

namespace DRAREREX.BusinessLayer.Contracts
{
	public interface IJoystickDriver : IDisposable
	{
		IObservableCache<IJoyCaps, string> SupportedDeviceCaps { get; }

		IObservable<JoyInfoEventArgs> StateChanged { get; }
	}
}
