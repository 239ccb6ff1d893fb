using System;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Contracts.Domain.Component;

/// <summary>
/// A state that can be set, held for a time or held without limit. Dispose it to release control.
/// </summary>
public interface IStateControl : IState, IDisposable
{
  string AccessPoint { get; }

  Task SetStateAsync(StateControlSwitch state, CancellationToken token);

  /// <summary>
  /// Holds the state for timeMilliseconds and then lets it return.
  /// </summary>
  Task HoldStateAsync(StateControlSwitch state, int timeMilliseconds, CancellationToken token);

  Task HoldStateIndefinitelyAsync(StateControlSwitch state, CancellationToken token);
}

/// <summary>
/// Neutral is the default (0) and means neither On nor Off.
/// </summary>
public enum StateControlSwitch
{
  Neutral,
  On,
  Off,
  // The names 017's state-control and relay classes give the same states.
  Unknown = Neutral,
  Switch1 = On,
  Switch2 = Off,
  ON = On,
  OFF = Off,
  // A sensor's states as 053's SensorInformation names them.
  True = On,
  False = Off
}
