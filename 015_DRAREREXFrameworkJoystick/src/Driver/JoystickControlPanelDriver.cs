/*
 * Keeps one cache of the control panels found under every root of the business layer's root
 * collection, and publishes their state changes as joystick events. For each root, every change to
 * its control panel set replaces that root's subscription to state events with one covering
 * exactly the current panel keys. Each state event is turned into analog and discrete axis
 * dictionaries, keyed by the axis name's position in the constructor's axes array, and pushed on
 * StateChanged. SupportedDeviceCaps projects the same cache into JoyCaps objects, and Dispose
 * tears down the cache and completes StateChanged.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Linq;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Configurator;
namespace DRAREREX.Framework.Joystick.Driver
{
	public class JoystickControlPanelDriver : DRAREREX.BusinessLayer.Contracts.IJoystickDriver, IDisposable
	{
		/// <summary>
		/// Merged cache of all roots' control panels; disposing it also disposes the per-root
		/// subscriptions made in SubscribeMany.
		/// </summary>
		private readonly IObservableCache<Norvivio.Bl.Domain.ControlPanel, string> _joysticks;

		private readonly CompositeDisposable _cleanup;
		/// <summary>
		/// Axis name order: a name's position here becomes its integer key in emitted events.
		/// </summary>
		private readonly string[] _axes;
		private readonly Subject<DRAREREX.BusinessLayer.Contracts.JoyInfoEventArgs> _stateChanged = new Subject<DRAREREX.BusinessLayer.Contracts.JoyInfoEventArgs>();

		public JoystickControlPanelDriver(string[] axes)
		{
			_axes = axes;

			var roots = ServiceLocator.GetInstance<DRAREREX.BusinessLayer.Contracts.IBusinessLayerProvider>().RootCollection.Roots;
			// SubscribeMany runs once for each root added and disposes the returned
			// CompositeDisposable when that root leaves the collection.
			_joysticks = roots.	Connect()
								.SubscribeMany(root => {
									// Assigning a new subscription to the SerialDisposable
									// disposes the previous one, so each root keeps a single live
									// state subscription.
									var disposable = new SerialDisposable();
									// QueryWhenChanged emits the full current set on each change,
									// so after a third panel is added the new subscription covers
									// all three keys, not just the new one.
									var joysticksChangedStream = root.DomainComponentCollections.ControlPanels.Connect().QueryWhenChanged().Subscribe(query => {
										disposable.Disposable = root.NotificationService.ControlPanelStateEvent.Connect(query.Keys.AsArray()).Subscribe(joystickStateChanged);
									});
									return new CompositeDisposable(joysticksChangedStream,  disposable);
								})            
								.MergeMany(root => root.DomainComponentCollections.ControlPanels.Connect()).AsObservableCache(true);

			// The cache is disposed before StateChanged completes, so no per-root state
			// subscription is still attached when subscribers see completion.
			_cleanup = new CompositeDisposable(_joysticks,
											   Disposable.Create(() => _stateChanged.OnCompleted()));
		}

		void joystickStateChanged(Norvivio.Bl.Events.ControlPanelStateEvent controlPanelState)
		{
			// Empty dictionaries are kept when Axes is null, so the event still carries the
			// pressed buttons.
			var analogAxes = new Dictionary<int, float>();
			var discreteAxes = new Dictionary<int, float>();
			if(controlPanelState.Axes != null)
			{
				// Axis names not found in _axes map to -1 and are skipped.
				analogAxes = controlPanelState.Axes.Where(a => a.Type == Norvivio.Bl.Events.AxisState.Types.EAxisType.Analog).Select(axisState => new Tuple<float, int> (axisState.Value, _axes.IndexOf(axisState.Name))).Where(tuple => tuple.Item2 >= 0).ToDictionary(tuple => tuple.Item2, tuple => tuple.Item1);
				// ToDictionary accepts each index once, so two axes of the same type with the same
				// name throw ArgumentException here.
				discreteAxes = controlPanelState.Axes.Where(a => a.Type == Norvivio.Bl.Events.AxisState.Types.EAxisType.Discrete).Select(axisState => new Tuple<float, int> (axisState.Value, _axes.IndexOf(axisState.Name))).Where(tuple => tuple.Item2 >= 0).ToDictionary(tuple => tuple.Item2, tuple => tuple.Item1);
			}
			var state = new DRAREREX.BusinessLayer.Contracts.JoyInfoEventArgs(controlPanelState.ObjectId, analogAxes, discreteAxes, controlPanelState.PressedButtons);
			_stateChanged.OnNext(state);
		}

		private DRAREREX.BusinessLayer.Contracts.IJoyCaps getJoystickDeviceCaps(Norvivio.Bl.Domain.ControlPanel controlPanel)
		{
			// A panel with null Properties reports no axes and zero buttons.
			return(new JoyCaps(controlPanel.Properties?.Axes.Keys.ToArray() ?? Array.Empty<string>(), controlPanel.Properties?.Buttons.Count ?? 0, getControlPanelName(controlPanel)));
		}

		/// <summary>
		/// Builds "DisplayId.name" when both exist, for example "3" and "Desk" give "3.Desk"; with
		/// no DisplayId the name alone is returned, even if empty; with an empty name only the
		/// DisplayId is returned.
		/// </summary>
		private string getControlPanelName(Norvivio.Bl.Domain.ControlPanel controlPanel)
		{
			var controlName = ServiceLocator.GetInstance<DRAREREX.BusinessLayer.Contracts.IObjectNamingService>().GetDisplayNameOrDefault(UnitType.IpServer, controlPanel.DisplayName);
			if(controlPanel.DisplayId.IsNullOrEmpty())
			{
				return controlName;
			}
			if(controlName.IsNullOrEmpty() == false)
			{
				return $"{controlPanel.DisplayId}.{controlName}";
			}
			return controlPanel.DisplayId;
		}

		#region Properties
		public IObservableCache<DRAREREX.BusinessLayer.Contracts.IJoyCaps, string> SupportedDeviceCaps
		{
			get
			{
				// Each access builds a new cache that transforms every panel and follows later
				// changes; it is not added to _cleanup.
				return _joysticks.Connect().Transform(getJoystickDeviceCaps).AsObservableCache();
			}
		}

		public IObservable<DRAREREX.BusinessLayer.Contracts.JoyInfoEventArgs> StateChanged => _stateChanged;
		#endregion
	
		#region IDisposable

		public void Dispose()
		{
			_cleanup.Dispose();			
		}

		#endregion
	}
}
