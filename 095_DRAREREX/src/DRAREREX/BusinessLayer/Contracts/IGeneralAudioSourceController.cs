/*
 * Controls audio source broadcasting through availability and on-state flags, a state-change
 * method and a property-change event.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts
{
	public interface IGeneralAudioSourceController : IDisposable
	{
		event EventHandler AudioSourcePropertyChanged; 
		bool IsBroadcastingAvailable { get; }
		bool IsBroadcastingOn { get; }

		void ChangeAudioSourceState();
	}
}
