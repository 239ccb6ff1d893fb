/*
 * Wraps a domain ACFA component as a business-layer component, building its device type and device
 * lazily and refreshing the device's current states when activation changes. SetComponent swaps
 * the wrapped component, passes it to a device that already exists and raises ComponentChanged,
 * which also runs OnActivatedChanged. Activation changes clear the device's states on deactivation
 * and signal a subject throttled to 250 ms. The throttled handler fetches current states through
 * the business layer provider and cancels any earlier fetch first. The registered disposables
 * cover the throttled subscription, the subject, the device and cancellation of a pending fetch.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
    public class AcfaComponentAdapter : BaseComponent, IAcfaComponentAdapter
    {
        private Norvivio.Bl.Domain.AcfaComponent _acfaComponent;
        private readonly IRootContainer _root;
        private IDeviceType _deviceType;
        private IDevice _device;
        /// <summary>
        /// Signals from OnActivatedChanged. The throttle turns a burst of changes into one state
        /// fetch once the burst settles.
        /// </summary>
        private readonly Subject<Unit> _onCurrentStateUpdate;
        /// <summary>
        /// Cancels the state fetch in flight. A new one replaces it on every fetch, and it is
        /// disposed along with the adapter's disposables.
        /// </summary>
        private CancellationDisposable _currentStatesToken;

        public AcfaComponentAdapter(Norvivio.Bl.Domain.AcfaComponent acfaComponent, IRootContainer root)
            : base(acfaComponent?.AccessPoint, root, acfaComponent?.IsActivated ?? false,
                new ComponentIdentity(acfaComponent))
        {
            
            _root = root;
            // Type is taken from the constructor argument only; SetComponent does not update it.
            Type = parseType(acfaComponent);
            // This runs before _onCurrentStateUpdate is assigned, so the OnActivatedChanged call
            // it triggers sees a null subject; the null-conditional in OnActivatedChanged covers
            // that case.
            SetComponent(acfaComponent);
            _onCurrentStateUpdate = new Subject<Unit>();
            // Throttle emits only the last signal after 250 ms of quiet. For example, signals at
            // 0, 100 and 200 ms give one handler call at about 450 ms.
            AddDisposable(_onCurrentStateUpdate
                .Throttle(TimeSpan.FromMilliseconds(250))
                .Subscribe(_ => onCurrentStateUpdateAsync()));
            AddDisposable(_onCurrentStateUpdate);
            // Cancels a pending state request when the adapter is disposed.
            AddDisposable(Disposable.Create(
                () =>
                {
                    _currentStatesToken?.Dispose();
                }));
        }

        public override ComponentType Type { get; }


        public override bool Enabled => _acfaComponent.Enabled;

        public virtual IEnumerable<string> GroupIds => _acfaComponent.GroupIds;

        public void SetComponent(Norvivio.Bl.Domain.AcfaComponent component)
        {
            _acfaComponent = component;
            Identity = new ComponentIdentity(component);
            // Only a device that already exists is updated here; a device created later gets the
            // current component in the Device getter.
            _device?.SetComponent(component, Identity);
            onComponentChanged();
        }

        protected override void OnActivatedChanged()
        {
            if (!IsActivated)
            {
                // On deactivation the device shows no states at once, without waiting for a fetch.
                _device?.SetState(Array.Empty<Norvivio.Bl.Acfa.State>());
            }
            // The signal is sent even on deactivation, but the handler returns early when the
            // component is not activated.
            _onCurrentStateUpdate?.OnNext(Unit.Default);
            base.OnActivatedChanged();
        }

        /// <summary>
        /// After a state refresh this is called with false, so the refresh does not signal the
        /// subject again and start another fetch.
        /// </summary>
        private void onComponentChanged(bool isActivatedChanged = true)
        {
            CallHelper.Call(this, ComponentChanged);
            if (isActivatedChanged)
            {
                OnActivatedChanged();
            }
        }

        #region IAcfaComponentAdapter

        public int BufferSize => 0;

        public bool BufferEnabled => false;

        public event EventHandler ComponentChanged;
        public event EventHandler DisplayNameChanged;

        public Norvivio.Bl.Domain.AcfaComponent Component => _acfaComponent;

        /// <summary>
        /// Built from the component present at first access; later SetComponent calls do not
        /// replace it.
        /// </summary>
        public IDeviceType DeviceType =>
            _deviceType ??= new AcfaDeviceType(_acfaComponent?.InternalType.Name, _acfaComponent?.InternalType.DisplayName);

        public virtual IDevice Device     
        {
            get
            {
                // Created on first access and registered for disposal with the adapter. States are
                // fetched only once this device reports StatesLoaded.
                if (_device == null)
                {
                    _device = new AcfaDevice(_acfaComponent, Type, Identity, DeviceType, _root);
                    AddDisposable(_device);
                }
                return _device;
            }
        }

        public virtual string Domain => _root.DomainName;

        public virtual string ParentName => _acfaComponent.ParentAccessPoint;

        public IEquipmentHolder Equipment => null;

        #endregion

    

        private static ComponentType parseType(Norvivio.Bl.Domain.AcfaComponent acfaComponent)
        {
            return acfaComponent?.ComponentType ?? ComponentType.Undefined;
        }

        /// <summary>
        /// Because this is async void, no exception can reach a caller, so all of them are caught
        /// and logged here.
        /// </summary>
        private async void onCurrentStateUpdateAsync()
        {
            if (_device?.StatesLoaded != true || !IsActivated) return;

            var businessLayerProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>();
            if (businessLayerProvider == null)
                return;

            // Cancels the previous fetch so that only the newest request can complete.
            _currentStatesToken?.Dispose();
            _currentStatesToken = new CancellationDisposable();
            try
            {
                var responses = await businessLayerProvider.GetCurrentStatesAsync(new[] { this }, _currentStatesToken.Token).ConfigureAwait(false);

                // Listeners are notified only when SetState returns true.
                if (responses.TryGetValue(this, out var states) && _device.SetState(states))
                {
                    onComponentChanged(isActivatedChanged: false);
                }
            }
            catch (RpcException ex)
            {
                // A Cancelled status comes from a request superseded above or from disposal, and
                // is not logged.
                if (ex.Status.StatusCode != StatusCode.Cancelled)
                {
                    Log.Error(ex, $"SetupCurrentStates after ActivatedChanged for {Name}");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"SetupCurrentStates after ActivatedChanged for {Name}");
            }
        }
    }
}
