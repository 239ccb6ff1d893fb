/*
 * Builds a sorted, bindable table of the video channel units found anywhere below a node's
 * business object. Unit change sets from the node, and recursively from each child unit, are
 * filtered to video channels and fed into a keyed source cache. A reactive pipeline buffers them,
 * wraps each unit in a host video source descriptor, sorts by friendly name and binds the result
 * on the main thread into CamerasData. PopulateInto starts the feed, and Dispose ends all
 * subscriptions held in _cleanup and empties both collections.
 */
using DynamicData;
using DynamicData.Alias;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;


namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public class HostTableBuilder : IDisposable
    {
        private readonly CompositeDisposable _cleanup;
        /// <summary>
        /// Keyed by uid, so a unit reported again updates its entry instead of adding a duplicate.
        /// </summary>
        private readonly SourceCache<IVideoSourceUnitTypeDescriptor, string> _cameraUnits =
            new SourceCache<IVideoSourceUnitTypeDescriptor, string>(c => c.Uid);
        private readonly SortableBindingList<IHostVideoSourceDescriptor> _camerasData;
        private readonly NodeConfigurableObject _hostObject;
        private readonly FriendlyNamedObjectComparer _fnComparer = new FriendlyNamedObjectComparer();

        public HostTableBuilder(NodeConfigurableObject hostObject)
        {
            _hostObject = hostObject.ArgumentNotNull("hostObject");
            _cleanup = new CompositeDisposable();
            var orderAttr = typeof(SortDirectionAttribute);
            var type = typeof(IHostVideoSourceDescriptor);
            // The first interface property marked with SortDirectionAttribute supplies the list's
            // sort column and direction. If no property has it, the list gets no sort property and
            // ascending direction.
            var sortProperty = type.GetProperties()
                .Where(prop => Attribute.IsDefined(prop, orderAttr))
                .FirstOrDefault();
            var direction = ListSortDirection.Ascending;
            PropertyDescriptor propToSort = null;
            if (sortProperty != null)
            {
                direction = ((SortDirectionAttribute)sortProperty.GetCustomAttributes(orderAttr, true).First()).Direction;
                propToSort = TypeDescriptor.GetProperties(type)[sortProperty.Name];
            }
            _camerasData = new SortableBindingList<IHostVideoSourceDescriptor>(new List<IHostVideoSourceDescriptor>(), direction, propToSort);
            // Single changes are flattened, collected in 250 ms windows with empty windows
            // dropped, then regrouped into one change set, so the transform, sort and bind run
            // once per burst rather than once per unit.
            _cleanup.Add(_cameraUnits.Connect()
                .SelectMany(c => c)
                .Buffer(TimeSpan.FromMilliseconds(250))
                .Where(l => l.Count > 0)
                .Select(c => new ChangeSet<IVideoSourceUnitTypeDescriptor, string>(c))
                .Transform(unit => (IHostVideoSourceDescriptor)new HostVideoSourceDescriptor(unit))
                .Sort(new ExpressionComparer<IHostVideoSourceDescriptor>((x, y) => _fnComparer.Compare(x.BusinessObject, y.BusinessObject)),
                    SortOptimisations.IgnoreEvaluates, 100)
                .ObserveOnMain()
                .Bind(_camerasData, 25)
                .Subscribe());
        }

        public BindingList<IHostVideoSourceDescriptor> CamerasData => _camerasData;

        public void PopulateInto()
        {
            // The feed's subscription goes into _cleanup, so Dispose stops it.
            _cleanup.Add(createCameraObservable().PopulateInto(_cameraUnits));
        }

        private IObservable<IChangeSet<IVideoSourceUnitTypeDescriptor, string>> createCameraObservable()
        {
            // Nothing runs until subscribed. The recursive subscription is stored in the shared
            // _cleanup rather than returned, so only Dispose stops it.
            return Observable.Create<IChangeSet<IVideoSourceUnitTypeDescriptor, string>>(observer =>
            {
                _cleanup.Add(subscribeChildrenChanged(observer, _hostObject.BusinessObject.WhenUnitsChanged()));
                return Disposable.Empty;
            });
        }

        private IDisposable subscribeChildrenChanged(IObserver<IChangeSet<IVideoSourceUnitTypeDescriptor, string>> observer, IObservable<IChangeSet<IUnitTypeDescriptor, string>> childrenChanged)
        {
            var cleanup = new CompositeDisposable();
            {
                // Filters this level's change set to video channel units and casts them before
                // forwarding to the observer.
                cleanup.Add(childrenChanged.Where(unit => unit.Type == BusinessLayer.Contracts.Configurator.UnitType.VideoChannel)
                    .Transform(unit => (IVideoSourceUnitTypeDescriptor)unit)
                    .SubscribeSafe(observer));
                // SubscribeMany subscribes to each unit in the set and drops that subscription
                // when the unit is removed, so children are watched to any depth.
                cleanup.Add(childrenChanged.SubscribeMany(x => subscribeChildrenChanged(observer, x.WhenUnitsChanged()))
                    .Subscribe());
            }
            return cleanup;
        }

        public void Dispose()
        {
            _cleanup.Dispose();
            // Subscriptions end first so no late change refills the collections after they are
            // cleared.
            _camerasData.Clear();
            _cameraUnits.Clear();
        }
    }
}
