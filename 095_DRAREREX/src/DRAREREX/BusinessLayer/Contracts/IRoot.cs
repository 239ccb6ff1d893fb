/*
 * A root object exposing audio input devices and the monitor container. It grabs microphone audio
 * into a named sink endpoint by device id and sensitivity, returning an IDisposable. It also
 * initializes, changes the log level and drops logs.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;

namespace DRAREREX.BusinessLayer.Contracts
{
	public interface IRoot : IDisposable
	{
		IEnumerable<IAudioCardInfo> AudioInputDevices { get; }
		IMonitorContainer Monitor { get; }

		IDisposable GrabAudioFromMicrophone(string sinkEndpointName, int deviceId, int sensitivity);
		void Initialize();
		
		void ChangeLogLevel(int logLevel);
		void DropLogs();
	}
}
