/*
 * Wraps one AcfaComponent as a device and exposes its states, visualizations, events and
 * operations through IDevice. Visualizations are loaded by SetupVisualizationAsync, and the
 * initial state set is loaded by SetupStateAsync or SetState into a SourceCache keyed by state
 * name. After that first load, batched state events from the root's AcfaEventDispatcher add or
 * remove entries in that cache. Operations and events are fetched from AcfaService on each call
 * rather than kept, and service failures are logged instead of thrown. The shared
 * CancellationDisposable is registered for disposal so that disposing the device cancels pending
 * service calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Acfa;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Visualization;
using DRAREREX.BusinessLayer.LogicalObjects.Visualization;
using System.Reactive.Disposables;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
    public class AcfaDevice : BaseComponent, IDevice, IMultiState
    {
        #region Constants

        private const string ICON = "ICON";
        private const string POLYLINE_AREA = "AREA";
        private const string POLYLINE_LINE = "LINE";
        /// <summary>
        /// Fallback line style: width 6 and black at alpha 127. Used for disabled devices and for
        /// lines that have no Default.
        /// </summary>
        private static readonly PolylineVisualization DEFAULT_POLYLINE = 
            new PolylineVisualization("", "", POLYLINE_LINE, 6, Color.FromArgb(127, 0, 0, 0), EPolylineStyles.Solid);
        /// <summary>
        /// Fallback area style: no stroke (width 0, empty colour, undefined style), filled with the
        /// same half-transparent black.
        /// </summary>
        private static readonly PolylineVisualization DEFAULT_POLYLINE_AREA = 
            new PolylineVisualization("", "", POLYLINE_AREA, 0, Color.Empty, EPolylineStyles.Undefined, Color.FromArgb(127, 0, 0, 0), EPolylineStyles.Solid);
        /// <summary>
        /// Maps the Pattern string of a line or area to a style. A pattern not in this table throws
        /// KeyNotFoundException inside SetupVisualizationAsync.
        /// </summary>
        private static readonly Dictionary<string, EPolylineStyles> _lineStyleTypes = new Dictionary<string, EPolylineStyles>
        {
            {"solid", EPolylineStyles.Solid},
            {"dotted", EPolylineStyles.Dotted},
            {"dashed", EPolylineStyles.Dashed}
        };

        /// <summary>
        /// Maps the severity of a listed state to a processing type: Major becomes Warning and
        /// Minor becomes Information. Any type missing here makes SetState throw.
        /// </summary>
        private static readonly Dictionary<Norvivio.Bl.Acfa.State.Types.EStateType, ProcessingTypes> _statesTypes = new Dictionary<Norvivio.Bl.Acfa.State.Types.EStateType, ProcessingTypes>
        {
            {Norvivio.Bl.Acfa.State.Types.EStateType.Critical, ProcessingTypes.Critical}, 
            {Norvivio.Bl.Acfa.State.Types.EStateType.Major, ProcessingTypes.Warning}, 
            {Norvivio.Bl.Acfa.State.Types.EStateType.Minor, ProcessingTypes.Information}, 
            {Norvivio.Bl.Acfa.State.Types.EStateType.Undefined, ProcessingTypes.Default}
        };

        /// <summary>
        /// The same mapping for the state carried by a live event; onStateChanged uses it when it
        /// adds a started state.
        /// </summary>
        private static readonly Dictionary<ACFAEvent.Types.State.Types.EStateType, ProcessingTypes> _eStatesTypes = new Dictionary<ACFAEvent.Types.State.Types.EStateType, ProcessingTypes>
        {
            {ACFAEvent.Types.State.Types.EStateType.Critical, ProcessingTypes.Critical}, 
            {ACFAEvent.Types.State.Types.EStateType.Major, ProcessingTypes.Warning}, 
            {ACFAEvent.Types.State.Types.EStateType.Minor, ProcessingTypes.Information}, 
            {ACFAEvent.Types.State.Types.EStateType.Undefined, ProcessingTypes.Default}
        };

        /// <summary>
        /// Parameter type names that the service may send. Any other name leaves the parameter's
        /// Type null.
        /// </summary>
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>
        {
            {"string", typeof(string)},
            {"integer", typeof(Int32)}
        };

        #endregion

        #region Fields

        private AcfaComponent _acfaComponent;
        private readonly CancellationDisposable _cancellationToken = new CancellationDisposable();
        private readonly IRootContainer _root;
        private IVisualizationInfo _visualization;
        /// <summary>
        /// Null until states are first loaded, and reset to null by SetComponent. StatesLoaded
        /// checks it, and the event subscription ignores events while it is null.
        /// </summary>
        private SourceCache<StateInfo, string> _states;

        #endregion

        #region .ctor

        public AcfaDevice(AcfaComponent acfaComponent, ComponentType type, IComponentIdentity identity, IDeviceType deviceType, IRootContainer root)
            : base(acfaComponent?.AccessPoint, root, acfaComponent?.IsActivated ?? false, identity)
        {
            Type = type;
            SetComponent(acfaComponent, identity);
            DeviceType = deviceType;
            _root = root;
            // Registered for disposal so that disposing the device cancels the token shared by
            // ExecuteOperationAsync.
            AddDisposable(_cancellationToken);

            // Without a root there is no event dispatcher, so the device never receives live state
            // updates.
            if (_root == null)
                return;

            // Each batch keeps only state events in the Started or Stopped phase, and only once
            // states are loaded. Empty batches are dropped, so onStateChanged never runs for
            // nothing. The subscription is disposed together with the device.
            AddDisposable(_root.AcfaEventDispatcher.WatchBatched(_acfaComponent.AccessPoint)
                .Select(batch =>
                    batch.Where(acfaEvent =>
                            StatesLoaded && acfaEvent.DataCase == ACFAEvent.DataOneofCase.State && acfaEvent.Phase.In(ACFAEvent.Types.EEventPhase.Started, ACFAEvent.Types.EEventPhase.Stopped))
                        .ToList())
                .Where(items => items.Count > 0)
                .Subscribe(onStateChanged));
        }
        #endregion

        #region IDevice

        public event EventHandler StatesChanged;
        public event EventHandler DisplayNameChanged;

        public event EventHandler VisualizationChanged;

        /// <summary>
        /// Switching the component discards the state cache. StatesLoaded then turns false, and
        /// events are ignored until states are loaded again.
        /// </summary>
        public void SetComponent(AcfaComponent component, IComponentIdentity identity)
        {
            _acfaComponent = component;
            Identity = identity;
            _states = null;
        }

        public IVisualizationInfo Visualization => _visualization;

        public IDeviceType DeviceType { get; }

        public AcfaComponent Component => _acfaComponent;

        public override ComponentType Type { get; }

        public override bool Enabled => _acfaComponent.Enabled;

        public bool StatesLoaded => _states != null;

        /// <summary>
        /// The first entry the cache yields, or null while states are not loaded.
        /// </summary>
        public IStateInfo CurrentState => States?.FirstOrDefault();

        public virtual bool VisualizationLoaded => _visualization != null;

        public IEnumerable<IStateInfo> States => _states?.Items;

        public virtual bool IsConnectionBroken => !IsActivated || !Enabled;

        public IVisualization<IIconVisualization> GetIcons(IEnumerable<string> visualKeys = null)
        {
            // With no keys, the first icon visualization is returned. Otherwise it returns the
            // first one whose Name is among the keys, or null if visualizations are not loaded.
            return _visualization?.Icons.FirstOrDefault(v => visualKeys.IsNullOrEmpty() || visualKeys.Contains(v.Name));
        }

        public PolylineVisualization GetPolyline(IStateInfo state, IEnumerable<string> visualKeys)
        {
            // A disabled device ignores loaded visualizations and picks a default by key. A key
            // containing "AREA" and not "ICON" gives the area default, which is checked before the
            // line default.
            if (!Enabled)
            {
                if (visualKeys.Any(key => key.Contains(POLYLINE_AREA) && !key.Contains(ICON)))
                    return DEFAULT_POLYLINE_AREA;

                if (visualKeys.Any(key => key.Contains(POLYLINE_LINE) && !key.Contains(ICON)))
                    return DEFAULT_POLYLINE;
                return null;
            }

            var line = _visualization?.Polylines.FirstOrDefault(v => visualKeys.Contains(v.Name));
            // With a state, only a style registered for that state's Name under the matched line
            // counts. Otherwise null is returned, with no fallback to Default.
            if (state != null)
            {
                if (line != null && line.Events.TryGetValue(state.Name, out var line1))
                    return line1;
                return null;
            }

            if (line == null)
                return null;

            // Without a state, the matched line's own Default is used, falling back to the
            // half-transparent black line.
            return line.Default ?? DEFAULT_POLYLINE;
        }

        public async Task ExecuteOperationAsync(string id, IDictionary<string, object> parameters)
        {
            // The action list is fetched again on every call, and a failed fetch yields an empty
            // list, which is logged as not found.
            var action = (await getActionsAsync(_cancellationToken.Token).ConfigureAwait(false))
                .FirstOrDefault(a => a.Id == id);
            if (action == null)
            {
                Log.Error($"Execute operation {id} not found in device [{Identity.Name}]");
                return;
            }

            try
            {
                var operationLog = $"{id} for [{Identity.Name}]";
                // Parameter values are written to a clone, not to the listed action. Single throws
                // if a key matches no input or several inputs; that exception is caught and logged
                // below.
                var performAction = action.Clone();
                parameters.ForEach(param =>
                {
                    performAction.Input.Single(property => property.Id == param.Key).Value = param.Value;
                });
                
                Log.Info($"Operation {operationLog} started");
                var error = await _root.AcfaService.PerformActionAsync(_acfaComponent, performAction, _cancellationToken.Token).ConfigureAwait(false);
                // The service reports failure as a non-empty error string rather than an
                // exception, so it is only logged as a warning.
                if (error.IsNullOrEmpty())
                {
                    Log.Info($"Operation {operationLog} completed");
                }
                else
                {
                    Log.Warn($"Operation {operationLog} completed with a error: {error}");
                }
            }
            catch (Exception e)
            {
                Log.Error(e, $"Execute operation {id} failed for [{Identity.Name}]");
            }
        }

        public async Task<IEnumerable<IDeviceEvent>> GetEventsAsync(CancellationToken token)
        {
            // Each parameter sequence is a deferred Select over the event's Params; only the outer
            // list of events is materialized.
            return (await getEventsAsync(token).ConfigureAwait(false))
                .Select(acfaEvent =>
                {
                    var parameters = Enumerable.Empty<IDeviceEventParameter>();
                    if (!acfaEvent.Params.IsNullOrEmpty())
                        parameters = acfaEvent.Params.Select(p =>
                        {
                            var type = !p.Type.IsNullOrEmpty() && _types.TryGetValue(p.Type, out var value) ? value : null;
                            return (IDeviceEventParameter)new AcfaDeviceEventParameter(p.Id, p.Name, type, p.Value);
                        });

                    return (IDeviceEvent)new AcfaDeviceEvent(acfaEvent.Id, acfaEvent.Name, parameters);
                })
                .ToList();
        }

        public async Task<IEnumerable<IDeviceOperation>> GetOperationsAsync(CancellationToken token)
        {
            return (await getActionsAsync(token).ConfigureAwait(false))
                .Select(action =>
                {
                    var parameters = Enumerable.Empty<IDeviceOperationParameter>();
                    if (!action.Input.IsNullOrEmpty())
                        parameters = action.Input.Select(p =>
                        {
                            // For example, an input with Type "integer" gets typeof(Int32), while
                            // an empty or unknown Type gets null.
                            var type = !p.Type.IsNullOrEmpty() && _types.TryGetValue(p.Type, out var value) ? value : null;
                            return (IDeviceOperationParameter)new AcfaDeviceOperationParameter(p.Id, p.Name, type, p.EnumConstraint, p.RangeConstraint);
                        });

                    return (IDeviceOperation)new AcfaDeviceOperation(action.Id, action.Name, parameters);
                }).ToList();
        }

        public async Task SetupVisualizationAsync(CancellationToken token)
        {
            var icons = new List<Visualization.Visualization<IIconVisualization>>();
            var lines = new List<Visualization.Visualization<PolylineVisualization>>();

            // Without a service, or after a caught exception, the method still stores the lists
            // collected so far and raises VisualizationChanged. If those lists are empty,
            // VisualizationLoaded becomes true with nothing in it.
            if (_root?.AcfaService != null)
                try
                {
                    var visualizations = await _root.AcfaService.ListVisualizationsAsync(_acfaComponent, token)
                            .ConfigureAwait(false);
                    // On cancellation or an empty list it returns before assigning _visualization,
                    // so VisualizationLoaded stays false and no change is raised.
                    if (token.IsCancellationRequested || !visualizations.Any())
                        return;

                    visualizations.ForEach(visualization =>
                    {
                        switch (visualization.ValueCase)
                        {
                            case Norvivio.Bl.Acfa.Visualization.ValueOneofCase.Icons:
                                var iconVisual = new Visualization.Visualization<IIconVisualization>(visualization.Id,
                                    visualization.Name, visualization.ValueCase.ToString());
                                icons.Add(iconVisual);
                                visualization.Icons.Items.ForEach(icon =>
                                {
                                    iconVisual.Add(icon.Id, new AcfaIconVisualization(_root, _acfaComponent, icon.Id, visualization.Id,
                                        icon.Image));
                                });
                                break;

                            case Norvivio.Bl.Acfa.Visualization.ValueOneofCase.Lines:
                                var lineVisual = new Visualization.Visualization<PolylineVisualization>(visualization.Id,
                                    visualization.Name, visualization.ValueCase.ToString());
                                lines.Add(lineVisual);
                                visualization.Lines.Items.ForEach(line =>
                                {
                                    // A width that does not parse as an integer becomes 0.
                                    lineVisual.Add(line.Id,
                                        new PolylineVisualization(line.Id, visualization.Id, POLYLINE_LINE,
                                            int.TryParse(line.Width, out var value) ? value : 0, getColor(line.Color),
                                            _lineStyleTypes[line.Pattern]));
                                });
                                break;

                            case Norvivio.Bl.Acfa.Visualization.ValueOneofCase.Areas:
                                var areaVisual = new Visualization.Visualization<PolylineVisualization>(visualization.Id,
                                    visualization.Name, visualization.ValueCase.ToString());
                                // Areas go into the same list as lines, so GetPolyline searches
                                // lines and areas together by name.
                                lines.Add(areaVisual);
                                visualization.Areas.Items.ForEach(area =>
                                {
                                    areaVisual.Add(area.Id, new PolylineVisualization(area.Id, visualization.Id, POLYLINE_AREA, 0, Color.Empty, 
                                        EPolylineStyles.Undefined, getColor(area.Color), _lineStyleTypes[area.Pattern]));
                                });

                                break;
                        }
                    });
                }
                catch (Exception e)
                {
                    Log.Error(e, $"GetVisualization error for [{Identity.Name}]");
                }

            _visualization = new VisualizationInfo(icons, lines);

            this.Call(VisualizationChanged);
        }

        public bool SetState(IEnumerable<Norvivio.Bl.Acfa.State> states)
        {
            // Lazy query: it is enumerated once for the comparison and again for the insert,
            // building fresh StateInfo objects each time.
            var newStates = states.Select(state => new StateInfo(state.Id, state.Name, _statesTypes[state.Type]));

            // SequenceEqual depends on order and on StateInfo equality. An unchanged list returns
            // false and keeps the existing cache.
            if (_states != null && _states.Items.SequenceEqual(newStates))
                return false;

            // A new cache replaces the old one rather than updating it. States sharing a Name
            // collapse into one entry, the last one winning.
            _states = new SourceCache<StateInfo, string>(u => u.Name);
            _states.AddOrUpdate(newStates);
            return true;
        }

        public async Task SetupStateAsync(CancellationToken token)
        {
            // Only states marked for visualization are requested. The return value of SetState is
            // ignored here.
            var statesList = await _root.AcfaService.ListStatesAsync(new[] { _acfaComponent }, 
                Norvivio.Bl.Acfa.ListUnitsStatesRequest.Types.EStatesMode.OnlyVisualized, token).ConfigureAwait(false);

            if (!statesList.Any() || token.IsCancellationRequested)
                return;

            if (statesList.TryGetValue(_acfaComponent, out var states))
                SetState(states);
        }

        private static Color getColor(string color)
        {
            // The hex text becomes a 32-bit ARGB value. For example, "7F000000" gives alpha 127
            // black, while "FF0000" gives red with alpha 0 because the top byte is zero. Text that
            // is not hex throws FormatException.
            return Color.FromArgb(int.Parse(color, global::System.Globalization.NumberStyles.HexNumber));
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Errors are logged and turned into an empty list, so callers cannot tell a failure from a
        /// device with no actions.
        /// </summary>
        private async Task<IEnumerable<Norvivio.Bl.Acfa.Action>> getActionsAsync(CancellationToken token)
        {
            try
            {
                return await _root.AcfaService.ListActionsAsync(_acfaComponent, token).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Log.Error(e, $"GetActions error for [{Identity.Name}]");
            }

            return Enumerable.Empty<Norvivio.Bl.Acfa.Action>();
        }

        /// <summary>
        /// Same policy as getActionsAsync: a failure becomes an empty list after logging.
        /// </summary>
        private async Task<IEnumerable<Norvivio.Bl.Acfa.Event>> getEventsAsync(CancellationToken token)
        {
            try
            {
                return await _root.AcfaService.ListEventsAsync(_acfaComponent, token).ConfigureAwait(false);
            }

            catch (Exception e)
            {
                Log.Error(e, $"GetEvents error for [{Identity.Name}]");
            }

            return Enumerable.Empty<Norvivio.Bl.Acfa.Event>();
        }

        private void onStateChanged(IList<ACFAEvent> acfaEvents)
        {
            try
            {
                bool hasChanges = false;
                // Events in a batch are applied in timestamp order. Ties are broken by the Phase
                // enum value, so a start and stop with the same timestamp apply in a fixed order.
                acfaEvents.OrderBy(acfaEvent => acfaEvent.Timestamp.ParseTimestamp())
                    .ThenBy(acfaEvent => acfaEvent.Phase).ForEach(acfaEvent =>
                    {
                        Log.Trace($"State changed with for device {Identity.Name}. State args: id={acfaEvent.State.Id}, type={acfaEvent.State.Type}, phase={acfaEvent.Phase}, ts={acfaEvent.Timestamp}");
                        // The cache is keyed by state Name (see SetState), so the lookup uses the
                        // event's state Name.
                        var existentState = _states.Lookup(acfaEvent.State.Name);
                        // A Stopped event removes an existing state and a Started event adds a
                        // missing one. A start for a present state or a stop for an absent one
                        // changes nothing.
                        existentState
                            .IfHasValue(existent =>
                            {
                                if (acfaEvent.Phase == ACFAEvent.Types.EEventPhase.Stopped)
                                {
                                    _states.RemoveKey(existent.Name);
                                    hasChanges = true;
                                }
                            })
                            .Else(() =>
                            {
                                if (acfaEvent.Phase == ACFAEvent.Types.EEventPhase.Started)
                                {
                                    _states.AddOrUpdate(new StateInfo(acfaEvent.State.Id, acfaEvent.State.Name, _eStatesTypes[acfaEvent.State.Type]));
                                    hasChanges = true;
                                }
                            });
                    });

                // Listeners are notified once per batch, and only if at least one entry was added
                // or removed.
                if (hasChanges)
                {
                    if (!_states.Keys.Any())
                        Log.Warn($"States are empty for device {Identity.Name}");
                    else
                        Log.Trace($"Set for device {Identity.Name} states({_states.Keys.Count()}): {_states.Keys.JoinToString(",")}");

                    // AsyncCall is used for this event, whereas SetupVisualizationAsync raises
                    // VisualizationChanged with Call.
                    this.AsyncCall(StatesChanged);
                }
            }
            catch (Exception e)
            {
                // Any failure, including a state type missing from _eStatesTypes, is logged.
                // Changes already applied to the cache are kept, but no notification is sent.
                Log.Error(e, $"onStateChangedAsync failed for [{Identity.Name}]");
            }
        }

        #endregion        
    }
}
