/*
 * An audio source that can be started and stopped; events report work starting or stopping and
 * availability changing.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;

#nullable enable

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects;

public interface IAudioSourceAdapter : IDisposable
{
  bool IsAudioSourceAvailable { get; }
  bool IsBusy { get; }
  bool IsWorking { get; }

  event EventHandler WorkStopped;
  event EventHandler WorkStarted;
  event EventHandler AudioSourceAvailabilityChanged;

  void Start();
  void Stop();
}
