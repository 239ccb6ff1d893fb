/*
 * A device with visualization, states, events and operations. Visualization and state are set up
 * by separate asynchronous methods, and StatesLoaded and VisualizationLoaded report on each part
 * separately. VisualizationChanged signals a change in the visualization.
 */
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Visualization;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Norvivio.Bl.Acfa;
using Norvivio.Bl.Domain;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects;

public interface IDevice : IBaseComponent, IMultiState, DRAREREX.BusinessLayer.Contracts.Domain.IFriendlyNamedComponent
{
  /// <summary>
  /// Gets the visualization information.
  /// </summary>
  IVisualizationInfo Visualization { get; }

  event EventHandler VisualizationChanged;

  /// <summary>
  /// Returns value indication whether the device connection has broken or not.
  /// True -- if device connection has been broken, otherwise -- false.
  /// </summary>
  bool IsConnectionBroken { get; }

  IDeviceType DeviceType { get; }
  AcfaComponent Component { get; }

  bool StatesLoaded { get; }

  bool VisualizationLoaded { get; }

  IStateInfo CurrentState { get; }
  /// <summary>
  /// The setup methods and both queries take a cancellation token, so callers can abandon them.
  /// </summary>
  Task SetupVisualizationAsync(System.Threading.CancellationToken token);
  Task SetupStateAsync(System.Threading.CancellationToken token);
  /// <summary>
  /// The bool result tells the caller about the states it was given.
  /// </summary>
  bool SetState(IEnumerable<State> states);
  Task<IEnumerable<IDeviceEvent>> GetEventsAsync(System.Threading.CancellationToken token);
  Task<IEnumerable<IDeviceOperation>> GetOperationsAsync(System.Threading.CancellationToken token);
  /// <summary>
  /// Parameters pass by name as untyped objects, so their types are not checked by this signature.
  /// </summary>
  Task ExecuteOperationAsync(string id, IDictionary<string, object> parameters);
  IVisualization<IIconVisualization> GetIcons(IEnumerable<string> visualKeys = null);
  PolylineVisualization GetPolyline(IStateInfo state, IEnumerable<string> visualKeys);
  /// <summary>
  /// The component and its identity are set together in one call.
  /// </summary>
  void SetComponent(AcfaComponent component, IComponentIdentity identity);
}
