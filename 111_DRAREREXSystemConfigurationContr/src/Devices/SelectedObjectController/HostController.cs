/*
 * Drives the host panel for a selected node: a video-source table filled by HostTableBuilder,
 * table visibility tied to the node's Active status, and a server log-level selector with a
 * drop-logs button. Log-level and drop-logs actions are not run at once. Each is wrapped in a
 * SimpleCommand and passed to OnChangeCommandRequested, and the node is marked Changed; a pending
 * level is kept in UnsavedLogLevel until its command runs. setServerLogLevelAsync displays either
 * that pending level or the level fetched from the server, and disables the server controls when
 * no root container is available. A separate CompositeDisposable holds the table builder, the
 * Updated subscription and the event unhooking, and is disposed after the base in Dispose.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    public class HostController : GridSupportedController
    {
        private readonly DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects.NodeConfigurableObject _hostConfigurableObject;
        private readonly DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.IHostControl _hostControl;
        private readonly DRAREREX.BusinessLayer.Contracts.IRootContainer _root;
        private readonly DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects.HostTableBuilder _tableBuilder;
        /// <summary>
        /// Separate from the base Cleanup and released only by Dispose, not by Stop.
        /// </summary>
        private readonly global::System.Reactive.Disposables.CompositeDisposable _cleanup = new global::System.Reactive.Disposables.CompositeDisposable();
        /// <summary>
        /// Last known server level, used to ignore selections that do not change it.
        /// </summary>
        private DRAREREX.Framework.BaseUtils.Logging.LogLevel _serverLogLevel;

        public HostController(DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IRootConfigurableObject rootConfigurableObject, DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.IDeviceConfigurationDialog view, DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IDisplayableObject selectedObject, DRAREREX.BusinessLayer.Contracts.IBusinessLayerProvider businessLayerProvider)
            : base(rootConfigurableObject, view, selectedObject, view.HostControl) {
            _hostControl = view.HostControl;
            // The cast throws InvalidCastException when the selected object is not a
            // NodeConfigurableObject.
            _hostConfigurableObject = (DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects.NodeConfigurableObject)(object)selectedObject;
            _tableBuilder = new DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects.HostTableBuilder(this._hostConfigurableObject);
            // The table data is handed to the control before any population takes place.
            _hostControl.SetVideoSourceData(this._tableBuilder.CamerasData);
            _cleanup.Add(this._tableBuilder);
            // A service main root is used directly; otherwise the root is looked up by the node's
            // domain. Every handler that uses _root checks it for null first.
            _root = (businessLayerProvider.RootCollection).MainRoot.IsService ? (businessLayerProvider.RootCollection).MainRoot : businessLayerProvider.RootCollection.GetRoot(_hostConfigurableObject.Domain);
        }

        public override void Update() {
            base.Update();
            initializeView();
        }

        public override void Start() {
            // The view is initialized before the subscriptions are made and before base.Start
            // runs.
            initializeView();
            _cleanup.Add(_hostConfigurableObject.Updated.ObserveOnMain().Subscribe((global::System.Reactive.Unit update) => {
                base.Update();
                // The tables are shown only while the node's business status is Active.
                _hostControl.SetTablesVisibility(_hostConfigurableObject.BusinessObject.Status == global::Norvivio.Bl.Config.EUnitStatus.Active);
            }));
            _hostControl.CamerasPropertiesTable.SearchCamerasRequested += camerasPropertiesTable_SearchCamerasRequested;
            _hostControl.LogLevelServerSelectedItemChanged += this.editor_LogLevelServerValueChanged;
            _hostControl.DropServerLogsClicked += this.editor_DropServerLogsClicked;
            // Registered as a disposable, so Dispose unhooks all three control events.
            _cleanup.Add(global::System.Reactive.Disposables.Disposable.Create(() => {
                _hostControl.CamerasPropertiesTable.SearchCamerasRequested -= camerasPropertiesTable_SearchCamerasRequested;
                _hostControl.LogLevelServerSelectedItemChanged -= this.editor_LogLevelServerValueChanged;
                _hostControl.DropServerLogsClicked -= this.editor_DropServerLogsClicked;
            }));
            base.Start();
        }

        public override void Dispose()
        {
            base.Dispose();
            this._cleanup.Dispose();
        }

        protected override void ProcessDeviceSelection()
        {
            // The remove permission is checked against the node's own domain.
            bool hasPermissionToDeleteServer = SecurityPermissionChecker.CheckFeatureAccess(Norvivio.Bl.Security.EFeatureAccess.remove_server, _hostConfigurableObject.Domain);
            View.SetObjectRemoveEnabled(hasPermissionToDeleteServer);
            // The task is not awaited, so selection finishes while the log level loads.
            setServerLogLevelAsync();
        }

        private void camerasPropertiesTable_SearchCamerasRequested(object sender, EventArgs e) {
            // Jumps to the first ServerObject in the tree; if there is none, nothing happens.
            DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject serverConfigurableObject = this.RootConfigurableObject.GetItemCollectionBy(DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.ServerObject).FirstOrDefault();
            if (serverConfigurableObject != null)
                OnSelectObjectRequested(serverConfigurableObject);
        }

        private void initializeView() {
            Log.Debug("Start initializeView");
            // The waiting state stays on the control while the table builder populates it.
            _hostControl.SetWaitingForDataState();
            _tableBuilder.PopulateInto();

            setServerLogLevelAsync();
        }

        private void editor_LogLevelServerValueChanged(object sender, EventArgs e)
        {
            if (_root == null)
            {
                return;
            }

            var comboBox = sender as ComboBox;
            if (comboBox == null)
                return;

            var item = comboBox.SelectedItem;
            if (!(item is LogLevel))
                return;

            var newLogLevel = (LogLevel)item;
            // Re-selecting the current level queues no command.
            if (_serverLogLevel == newLogLevel)
                return;

            _serverLogLevel = newLogLevel;

            // When run, the command disables the server controls, sets the level on the server,
            // and re-enables the controls in finally. Failures are only logged.
            var changeLogLevelCommand = new DRAREREX.Framework.Utility.SimpleCommand(async () => {
                await updateServerComponentState(false);
                try {
                    // ConfigureAwait(false) can leave the code after this on a non-UI thread.
                    // updateServerComponentState therefore goes through CallHelper.AsyncInvoke.
                    var badIds = await _root.ServerSettings.SetLogLevelAsync( new[] { _hostConfigurableObject.NodeName }, newLogLevel).ConfigureAwait(false);
                    if (badIds.Any()) {
                        Log.Error($"logLevelServerValueChanged with level={newLogLevel} for {_hostConfigurableObject.NodeName} is failed");
                    }
                } catch (Exception exception) {
                    Log.Error(exception, $"logLevelServerValueChanged with level={newLogLevel} for {_hostConfigurableObject.NodeName}");
                } finally {
                    await updateServerComponentState(true);
                }

                // Clears the pending level once the command has completed, whether it succeeded or
                // not.
                _hostConfigurableObject.UnsavedLogLevel = LogLevel.OFF;
            });

            OnChangeCommandRequested("LogLevelServerValueChanged " + _hostConfigurableObject.NodeName, changeLogLevelCommand);

            // The pending level is stored so that setServerLogLevelAsync shows it instead of the
            // server's value while the node is Changed.
            _hostConfigurableObject.UnsavedLogLevel = newLogLevel;
            _hostConfigurableObject.EditingStatus = DRAREREX.Framework.UI.Utility.EditingStatus.Changed;
        }

        private global::System.Threading.Tasks.Task updateServerComponentState(bool enabled) {
            return DRAREREX.Framework.Utility.CallHelper.AsyncInvoke(() => {
                _hostControl.UpdateServerComponentState(enabled);
            });
        }

        private void editor_DropServerLogsClicked(object sender, EventArgs e) {
            if(_root == null) {
                return;
            }

            var dropLogsCommand = new DRAREREX.Framework.Utility.SimpleCommand(async () =>
                {
                    try
                    {
                        var badIds = await _root.ServerSettings.DropLogsAsync(
                            new []{_hostConfigurableObject.NodeName}).ConfigureAwait(false);
                        if (badIds.Any())
                        {
                            Log.Warn($"dropLogsAsync for {_hostConfigurableObject.NodeName} is failed");
                        }
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, $"dropLogsAsync for {_hostConfigurableObject.NodeName}");
                    }
                });

            OnChangeCommandRequested("DropServerLogsClicked " + _hostConfigurableObject.NodeName, dropLogsCommand);
            // Marking the node Changed is what distinguishes a queued drop from a completed one;
            // nothing else records it locally.
            _hostConfigurableObject.EditingStatus = DRAREREX.Framework.UI.Utility.EditingStatus.Changed;
        }

        private async global::System.Threading.Tasks.Task setServerLogLevelAsync()
        {
            // The server controls are enabled only when a root container exists.
            await updateServerComponentState(_root != null);
            if (_root == null)
            {
                return;
            }

            // An unsaved level above zero on a Changed node takes precedence over querying the
            // server.
            if (_hostConfigurableObject.EditingStatus == DRAREREX.Framework.UI.Utility.EditingStatus.Changed && _hostConfigurableObject.UnsavedLogLevel > 0)
            {
                _serverLogLevel = _hostConfigurableObject.UnsavedLogLevel;
                await DRAREREX.Framework.Utility.CallHelper.AsyncInvoke(() =>
                {
                    _hostControl.UpdateServerLogLevel(_serverLogLevel);
                });
                return;
            }

            // The pending level is cleared before fetching, so the server value becomes
            // authoritative.
            _hostConfigurableObject.UnsavedLogLevel = LogLevel.OFF;
            // TryGetValue writes straight into _serverLogLevel. The control is updated only when
            // the node's name is found.
            if ((await _root.ServerSettings.GetLogLevelAsync(new[] {_hostConfigurableObject.NodeName}).ConfigureAwait(false))
                .TryGetValue(_hostConfigurableObject.NodeName, out _serverLogLevel))
            {
                // After ConfigureAwait(false), the control update is marshalled through
                // AsyncInvoke.
                await DRAREREX.Framework.Utility.CallHelper.AsyncInvoke(() =>
                {
                    _hostControl.UpdateServerLogLevel(_serverLogLevel);
                });
            }
            else
            {
                Log.Error($"GetLogLevelAsync for {_hostConfigurableObject.NodeName} is faild");
            }
        }
    }
}
