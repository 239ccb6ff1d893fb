using System;

namespace DRAREREX.BusinessLayer.Contracts.Domain.Component;

///<summary>
///Specifies classes that exhibit some state change behavior.
///This interface provides data and state change event required for correct data binding and monitoring states on the client side.
///</summary>
public interface IState
{
  /// <summary>
  /// Get current state of component
  /// </summary>
  StateControlSwitch CurrentState { get; }

  /// <summary>
  /// Raises when the state changes.
  /// </summary>
  event EventHandler<StateChangeEventArgs> StateChanged;
}
