/*
 * Shows, for a selected host node, the names of its Face and Lpr recognizer lists in two tables,
 * plus a link and tooltip for its cloud binding. Start builds the view and subscribes to node
 * status updates and, when a root exists for the node's domain, to the root's recognizer-list and
 * cloud-configuration notifications. Every list refresh request goes into one subject. That
 * subject is buffered over one-second windows, deduplicated and handed to onListUpdate, which
 * fetches each requested type at the same time and writes single-column name tables. All
 * subscriptions live in _cleanup and are released together in Dispose.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Norvivio.Bl.Cloud;
using Norvivio.Bl.Config;
using Norvivio.Bl.Events;
using Norvivio.Bl.Realtimerecognizer;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Recognizer;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using IHostInfoControl = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.IHostInfoControl;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;
using DRAREREX.System.Configuration.Contracts.Devices;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
using DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController;

namespace DRAREREX.System.Configuration.Controllers.Detectors.SelectedObjectController
{
    public class HostInfoController : GridSupportedController
    {
        /// <summary>
        /// Width of the batching window. For example, requests for Face, Lpr and Face again within
        /// one second give one batch and one fetch per type.
        /// </summary>
        private const int WAIT_MILLISECONDS = 1000;

        /// <summary>
        /// The selected object. Its NodeName picks whose lists are fetched, and its status decides
        /// whether the tables are visible.
        /// </summary>
        private readonly NodeConfigurableObject _hostConfigurableObject;
        private readonly IHostInfoControl _hostControl;
        /// <summary>
        /// Root for the node's domain. It may be null, in which case Start skips the
        /// notification-service subscriptions.
        /// </summary>
        private readonly IRootContainer _root;
        /// <summary>
        /// Collects every subscription and the click-handler removal made in Start, so one Dispose
        /// releases all of them.
        /// </summary>
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();
        /// <summary>
        /// Single funnel for refresh requests from requestListUpdate and from recognizer
        /// list-change events.
        /// </summary>
        private readonly Subject<EListType> _onListUpdateRequired = new Subject<EListType>();

        public HostInfoController(IRootConfigurableObject rootConfigurableObject, IDetectorsConfigurationDialog view,
            IDisplayableObject selectedObject, IBusinessLayerProvider businessLayerProvider)
            : base(rootConfigurableObject, view, selectedObject, view.HostControl)
        {
            _hostControl = view.HostControl;

            // The cast throws if the selected object is not a NodeConfigurableObject. The manager
            // builds this controller only for Common-type objects.
            _hostConfigurableObject = (NodeConfigurableObject) selectedObject;
            _root = businessLayerProvider.RootCollection.GetRoot(_hostConfigurableObject.Domain);
        }

        public override void Update()
        {
            base.Update();
            // Controls are rebuilt and put into the waiting state before new data is requested, so
            // old tables are not shown while the fetch runs.
            initializeView();
            requestListUpdate();
        }

        public override void Start()
        {
            initializeView();

            // Visibility is rechecked on every Updated notification, so the tables hide as soon as
            // the unit stops being active.
            _cleanup.Add(_hostConfigurableObject.Updated.ObserveOnMain().
                Subscribe(update => { _hostControl.SetTablesVisibility(_hostConfigurableObject.BusinessObject.Status == EUnitStatus.UnitStatusActive); }));

            if (_root != null)
            {
                _cleanup.Add(_root.NotificationService.RealtimeRecognizerListChangedEvent.Connect().
                    Subscribe(OnListUpdateRequired));
                _cleanup.Add(_root.NotificationService.CloudConfigurationChanged.Connect().
                    Subscribe(async e =>
                    {
                        await updateCloudLinkToolTip().ConfigureAwait(false);
                    }));
            }
            // Buffer emits every second even when nothing arrived. An empty batch makes
            // onListUpdate fetch nothing and set no tables.
            _cleanup.Add(
                _onListUpdateRequired.
                    Buffer(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS)).
                    ObserveOnMain().
                    Subscribe(listTypes =>
                    {
                        onListUpdate(listTypes.Distinct());
                    }));

            // Attached here and detached by the disposable below, so Dispose also unhooks the
            // click.
            _hostControl.CloudLinkClick += onCloudLinkClicked;
            _cleanup.Add(Disposable.Create(() =>
            {
                _hostControl.CloudLinkClick -= onCloudLinkClicked;
            }));

            // Called after the buffer subscription exists because the subject does not replay. A
            // request sent earlier would be lost.
            requestListUpdate();
        }

        public override void Dispose()
        {
            base.Dispose();
            _cleanup.Dispose();
        }

        private async void onListUpdate(IEnumerable<EListType> listTypes)
        {
            try
            {
                // Thread-safe map because each per-type fetch resumes on its own thread after
                // ConfigureAwait(false) and adds its entry at the same time as the others.
                var realtimeRecognizerList = new ConcurrentDictionary<EListType, IReadOnlyList<IRecognizerList>>();

                await Task.WhenAll(listTypes.Select(async type =>
                {
                    realtimeRecognizerList.TryAdd(
                        type,
                        await _root.RecognizerService.GetListsAsync(_hostConfigurableObject.NodeName, type).ConfigureAwait(false)
                    );
                }));

                // Only Face and Lpr have a target control. Results for any other list type are
                // fetched but dropped.
                realtimeRecognizerList.ForEach(list =>
                {
                    switch (list.Key)
                    {
                        case EListType.EltFace:
                            setFaceData(list.Value.ToArray());
                            break;

                        case EListType.EltLpr:
                            setLprData(list.Value);
                            break;
                    }
                });
            }
            catch (Exception e)
            {
                // A failure in any fetch abandons the whole batch, so neither table is updated for
                // that round.
                Log.Error(e, nameof(onListUpdate));
            }
        }

        private async Task updateCloudLinkToolTip()
        {
            var cloudUrl = await getCloudUrlAsync().ConfigureAwait(false);
            // A null URL, which getCloudUrlAsync also returns on failure, gives the disconnected
            // text.
            var toolTipText = cloudUrl.IsNullOrEmpty()
                ? StringResources.ListManagement_CloudDisconnected_ToolTip_Text
                : StringResources.ListManagement_CloudConnected_ToolTip_TextFormat(cloudUrl);
            // Because of ConfigureAwait(false), the await above may resume off the UI thread, so
            // the control is updated through CallHelper.AsyncInvoke.
            await CallHelper.AsyncInvoke(() =>
            {
                _hostControl.SetCloudLinkToolTip(toolTipText);
            });
        }

        protected override void ProcessDeviceSelection()
        {
            // Every command is disabled whenever a device is selected in this view.
            View.UpdateCommandAvailability(CommandAvailabilityParameterObject.AllDisabled);
        }

        private void initializeView()
        {
            _hostControl.RecreateControls();

            _hostControl.SetTablesVisibility(_hostConfigurableObject.BusinessObject.Status == EUnitStatus.UnitStatusActive);

            Log.Debug("Start initializeView");
            _hostControl.SetWaitingForDataState();
        }

        /// <summary>
        /// Errors are caught for each list type, so a failure building the Face table does not stop
        /// the Lpr table from being set.
        /// </summary>
        private void setFaceData(IReadOnlyList<IRecognizerList> faceList)
        {
            try
            {
                _hostControl.SetFaceData(buildRecognizerListTable(faceList));
            }
            catch (Exception e)
            {
                Log.Error(e, "Face lists getting failed.");
            }
        }

        private void setLprData(IReadOnlyList<IRecognizerList> lprList)
        {
            try
            {
                _hostControl.SetLprData(buildRecognizerListTable(lprList));
            }
            catch (Exception e)
            {
                Log.Error(e, "Lpr lists getting failed.");
            }
        }

        private void onCloudLinkClicked(object sender, EventArgs e)
        {
            runCloudLink();
        }

        private async void runCloudLink()
        {
            var cloudUrl = await getCloudUrlAsync().ConfigureAwait(false);
            // When no URL is bound or the lookup failed, a fixed default address is opened
            // instead.
            if (cloudUrl.IsNullOrEmpty())
            {
                cloudUrl = "https://cloud.example";
            }

            PortabilityUtils.FileManager.OpenUrl(cloudUrl);
        }

        private async Task<string> getCloudUrlAsync()
        {
            // A new proxy is built for each call. Any error is logged and turned into null, so
            // callers treat it like an unbound cloud.
            var cloudProxy = new CloudServiceProxy(_root);
            try
            {
                var result = await cloudProxy.GetBindingConfigurationAsync().ConfigureAwait(false);
                return result.Key.CloudUrl;
            }
            catch (Exception e)
            {
                Log.Error(e, "Unknown error when bind to DRAREREX Cloud");
                return null;
            }
        }

        /// <summary>
        /// Builds a one-column table of list names ordered with the default string comparer. An
        /// empty list gives the column with no rows.
        /// </summary>
        private static DataTable buildRecognizerListTable(IReadOnlyList<IRecognizerList> list)
        {
            var table = new DataTable();
            table.Columns.Add(new DataColumn(StringResources.Global_Name, typeof(string)));

            list.OrderBy(o => o.Name).ForEach(o =>
            {
                DataRow row = table.NewRow();
                row[0] = o.Name;
                table.Rows.Add(row);
            });

            return table;
        }

        private void requestListUpdate()
        {
            // Both types are queued together, so they normally fall into one buffer window and are
            // fetched in one batch.
            _onListUpdateRequired.OnNext(EListType.EltFace);
            _onListUpdateRequired.OnNext(EListType.EltLpr);
            updateCloudLinkToolTip();
        }

        private void OnListUpdateRequired(RRListChangedEvent e)
        {
            // The event's list type is cast to EListType. Values other than Face and Lpr pass
            // through but are never displayed.
            _onListUpdateRequired.OnNext((EListType)e.ListType);
        }
    }
}
