/*
 * Implements a remote management interface for the desktop application: it records connection and
 * application state, runs sign-in through subscribers of OnAuthenticate, and drives monitor
 * windows and their camera and archive actions. Monitors are kept in a concurrent dictionary keyed
 * by the caller's id. Each entry holds a fresh layout guid and the form controller that shows it.
 * Every monitor call is ignored unless State is Ready, and only a second SetReady(true) in a row
 * sets Ready. Form work is marshalled through the ISynchronizeInvoke from the service locator.
 * Camera changes first resolve names to adapters, possibly awaiting a fetch, and then rebuild the
 * layout on the UI thread.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.SystemMonitor;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using CultureInfo = System.Globalization.CultureInfo;

namespace DRAREREX.Application.Common
{
    public class ManagementApi : IManagementApi
    {
        #region Private static fields

        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<ManagementApi>();
        /// <summary>
        /// Format for MonitorCamAction timestamps, parsed with the invariant culture: four-digit
        /// year, 24-hour clock and exactly three millisecond digits, with no time zone suffix.
        /// </summary>
        private const string DATE_TIME_FORMAT = "yyyy-MM-ddTHH:mm:ss.fff";

        #endregion

        #region Private fields

        /// <summary>
        /// Keyed by the caller's monitor id. The shown code only adds entries, so a monitor id
        /// keeps the same controller and layout guid once created.
        /// </summary>
        private readonly ConcurrentDictionary<string, ManagementMonitor> _monitors = new ConcurrentDictionary<string, ManagementMonitor>();
        /// <summary>
        /// Set by the first SetReady(true) and cleared by SetReady(false). It lets the second
        /// SetReady(true) move State to Ready.
        /// </summary>
        private bool _layoutsOrMainFormReady;

        #endregion

        #region Private properties

        /// <summary>
        /// Looked up again on each access and may be null. Shutdown checks for null, while
        /// MonitorSetup calls it directly for non-main monitors.
        /// </summary>
        private IAdditionalFormCreator additionalFormCreator =>
            ServiceLocator.GetInstanceOrDefault<IAdditionalFormCreator>();

        private ISynchronizeInvoke synchronizeInvoke => ServiceLocator.GetInstanceOrDefault<ISynchronizeInvoke>();
        #endregion

        #region IManagementApi Implementation

        public ApplicationState State { get; set; }
        public string StateDescription { get; set; }
        public string Server { get; set; }
        public int Port { get; set; }
        public string ClusterNodeName { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }

        public event DataEventHandler<AuthenticateParams> OnAuthenticate;

        /// <summary>
        /// Two readiness signals are needed before State becomes Ready. From Unlogged,
        /// SetReady(true) only sets the flag. A second SetReady(true) sets Ready and the
        /// description. SetReady(false) at any point resets both the flag and State, so the count
        /// starts over.
        /// </summary>
        public void SetReady(bool value, string description = "")
        {
            if (!value)
            {
                Log.Debug("Set state to un-logged");
                _layoutsOrMainFormReady = false;
                State = ApplicationState.Unlogged;
                StateDescription = description;
                return;
            }

            if (_layoutsOrMainFormReady)
            {
                Log.Debug("Set state to Ready");
                State = ApplicationState.Ready;
                StateDescription = description;

                return;
            }

            Log.Debug("Layouts or main form are loaded");
            _layoutsOrMainFormReady = true;
        }

        /// <summary>
        /// Stores the connection parameters and raises OnAuthenticate, then reads the result from
        /// the main security manager. On failure State stays Authenticating and StateDescription
        /// becomes the error text. On success State becomes Logged, and SetReady must still be
        /// called to reach Ready.
        /// </summary>
        public AuthenticateResult Authenticate(AuthenticateParams authenticateParams)
        {
            Log.Debug(
                $"Authenticate on server= {authenticateParams.Server}, port={authenticateParams.Port}, clusterNodeName={authenticateParams.ClusterNodeName}, login={authenticateParams.Login}");
            State = ApplicationState.Authenticating;
            Server = authenticateParams.Server;
            Port = authenticateParams.Port;
            ClusterNodeName = authenticateParams.ClusterNodeName;
            Login = authenticateParams.Login;
            Password = authenticateParams.Password;

            // Handlers run synchronously here, so the security manager is read only after they
            // have finished signing in.
            // Mono's WCF calls on a pool thread, not on the user interface thread whose context opened the host.
            CallHelper.SyncMarshalToUiIfRequired(() => OnAuthenticate.Call(this, authenticateParams));

            // IsAuthenticated stays false when no business layer provider or security manager
            // exists, so authentication counts as failed.
            var authenticationResult = new AuthenticateResult();
            if (HttpApi.BusinessLayerProvider != null && HttpApi.BusinessLayerProvider.MainSecurityManager != null)
            {
                authenticationResult.IsAuthenticated = HttpApi.BusinessLayerProvider.MainSecurityManager.IsAuthenticated;
            }

            // StateDescription is reported as the error only on failure. For example, a handler
            // calling SetReady(false, "bad password") makes "bad password" the AuthenticateError.
            if (!authenticationResult.IsAuthenticated && !StateDescription.IsNullOrEmpty())
            {
                authenticationResult.AuthenticateError = StateDescription;
            }

            if (authenticationResult.IsAuthenticated)
            {
                State = ApplicationState.Logged;
            }

            return authenticationResult;
        }

        /// <summary>
        /// Creates the monitor on first use of an id, then places and shows or hides its form. Null
        /// Activate means true and null Monitor means screen index 0. A screen index past the end
        /// makes ElementAtOrDefault return null and the call ends. The three Hide*Panel options are
        /// written to the shared UI options before the monitor is looked up, so they apply whether
        /// or not it already exists.
        /// </summary>
        public void MonitorSetup(MonitorSetupParams monitorsSetupParams)
        {
            var activate = monitorsSetupParams.Activate ?? true;

            Log.Debug(
                $"MonitorSetup monitorId={monitorsSetupParams.Id}, screen={monitorsSetupParams.Monitor}, bounds={monitorsSetupParams.Position}, activate={activate}");

            if (monitorsSetupParams.Id == null)
            {
                return;
            }

            if (State != ApplicationState.Ready)
            {
                return;
            }

            var screen = ServiceLocator.GetInstance<ISystemMonitorController>().GetScreens()
                .ElementAtOrDefault(monitorsSetupParams.Monitor ?? 0);

            if (screen == null)
            {
                return;
            }

            // A null Position yields a zero rectangle here, but the method returns before using it
            // when Position is null.
            var newBounds = createNewBounds(screen, monitorsSetupParams.Position ?? new Rectangle(0, 0, 0, 0));
            var configuration = HttpApi.BusinessLayerProvider.MainConfigurationManager.UIOptions;
            configuration.HideAlertPanel = monitorsSetupParams.HideAlertPanel;
            configuration.HideEventPanel = monitorsSetupParams.HideEventPanel;
            configuration.HideMapPanel = monitorsSetupParams.HideMapPanel;

            if (!tryGetMonitor(monitorsSetupParams.Id, out var monitor))
            {
                var neW = Guid.NewGuid();
                Log.Debug(
                    $"Create monitor monitorId={monitorsSetupParams.Id}, layoutId={neW}");

                // The new layout starts with no cameras. Only its guid is kept in the monitor. The
                // layout object goes to CreateExternalForm, and the main-monitor branch does not
                // use it.
                var layout = HttpApi.LayoutManager.CreateLayout(Enumerable.Empty<BusinessLayer.Contracts.LogicalObjects.ICameraAdapter>());
                layout.LayoutGuid = neW;

                // MainMonitor reuses the main form controller and does not create a window, so
                // several ids marked MainMonitor would share one form.
                System.Video.Contracts.Controllers.Monitor.IBaseFormController controller = !monitorsSetupParams.MainMonitor
                    ? additionalFormCreator.CreateExternalForm(screen, layout, activate)
                    : (System.Video.Contracts.Controllers.Monitor.IBaseFormController)ServiceLocator.GetInstanceOrDefault<IMainFormController>();

                if (controller != null)
                {
                    monitor = new ManagementMonitor
                    {
                        Id = monitorsSetupParams.Id,
                        LayoutId = neW,
                        Controller = controller,
                    };

                    // If another call stored the same id first, TryAdd fails. This call still
                    // finishes with its own monitor, which is not kept.
                    if (_monitors.TryAdd(monitorsSetupParams.Id, monitor))
                    {
                        Log.Debug(
                            $"Apply layout monitorId={monitor.Id}, layoutId={monitor.LayoutId}");
                    }
                }
                else
                {
                    Log.Error("Controller can not create monitorId=" + monitorsSetupParams.Id);
                    return;
                }
            }

            // Without Position, the monitor is only registered. Its form is neither moved nor
            // shown or hidden.
            if (monitor.Controller == null || monitorsSetupParams.Position == null)
            {
                return;
            }

            synchronizeInvoke.SyncMarshalToUIThreadIfRequired(() =>
            {
                monitor.Controller.Form.UpdateBounds(newBounds);

                if (activate)
                {
                    showForm(monitor);
                }
                else
                {
                    hideForm(monitor);
                }
            });
        }

        /// <summary>
        /// Shows or hides an existing monitor's form and ignores unknown ids. TopMost is applied
        /// only when activating; hiding leaves the previous TopMost value on the form.
        /// </summary>
        public void MonitorActivate(MonitorActivateParams monitorsActivateParams) 
        {
            Log.Debug(
                $"MonitorsActivate monitorId={monitorsActivateParams.Id}, activate: {monitorsActivateParams.Activate}");

            if (monitorsActivateParams.Id == null)
            {
                return;
            }

            if (State != ApplicationState.Ready)
            {
                return;
            }

            if (!tryGetMonitor(monitorsActivateParams.Id, out var monitor))
            {
                return;
            }

            synchronizeInvoke.SyncMarshalToUIThreadIfRequired(() =>
            {
                if (monitorsActivateParams.Activate)
                {
                    ((Form)monitor.Controller.Form).TopMost = monitorsActivateParams.TopMost;
                    showForm(monitor);
                    return;
                }

                hideForm(monitor);
                return;
            });
        }

        /// <summary>
        /// Runs one camera or archive action on an existing monitor. Any active loop playback is
        /// stopped first, for every action including unknown ones. Add, Remove and RemoveAll run as
        /// async void helpers, so this method can return before the layout change or channel
        /// removal is done.
        /// </summary>
        public void MonitorCamAction(MonitorCamActionParams monitorCamActionParams)
        {
            Log.Debug(
                $"MonitorCamAction action={monitorCamActionParams.Action}, monitorId={monitorCamActionParams.Id}, count={monitorCamActionParams.Count}, duration={monitorCamActionParams.Duration}, timestamp={monitorCamActionParams.Timestamp}");

            if (!monitorCamActionParams.Cameras.IsNullOrEmpty())
            {
                // Camera names are joined with a newline and padding so each one sits on its own
                // log line.
                Log.Debug("Add cameras: " + string.Join("       \n", monitorCamActionParams.Cameras));
            }

            if (monitorCamActionParams.Id == null)
            {
                return ;
            }

            if (State != ApplicationState.Ready)
            {
                return ;
            }

            if (!tryGetMonitor(monitorCamActionParams.Id, out var monitor))
            {
                return ;
            }

            (monitor.Controller as Controllers.BaseFormController)?.ArchiveController.LoopPlayController.StopLoop();

            switch (monitorCamActionParams.Action)
            {
                case MonitorAction.Add:
                    addCameras(monitor, monitorCamActionParams.Cameras);
                    break;
                case MonitorAction.GoArch:
                    setArchiveTime(monitor, monitorCamActionParams.Timestamp, monitorCamActionParams.Cameras);
                    break;
                case MonitorAction.LeaveArch:
                    leaveArchiveForCameras(monitor, monitorCamActionParams.Cameras);
                    break;
                case MonitorAction.LeaveArchAll:
                    leaveArchiveForAllCameras(monitor);
                    break;
                case MonitorAction.Play:
                    playArchive(monitor, monitorCamActionParams.Duration, monitorCamActionParams.Count);
                    break;
                case MonitorAction.PlayStop:
                    stopArchive(monitor);
                    break;
                case MonitorAction.Remove:
                    removeCameras(monitor, monitorCamActionParams.Cameras);
                    break;
                case MonitorAction.RemoveAll:
                    removeAllCameras(monitor);
                    break;
                case MonitorAction.ActivateCam:
                    activateVideoChannel(monitor, monitorCamActionParams.Cameras);
                    break;
                default:
                    break;
            }

            return ;
        }

        /// <summary>
        /// Queued asynchronously, so the caller returns before forms close. Each external form is
        /// closed before the WinForms message loops are told to exit.
        /// </summary>
        public void Shutdown()
        {
            Log.Debug("Shutdown");
            
            synchronizeInvoke.AsyncMarshalToUIThreadIfRequired(() =>
            {
                if (additionalFormCreator != null)
                {
                    // Iterates over a copied array, so the loop is unaffected if closing a form
                    // changes FormControllers.
                    foreach (var controller in additionalFormCreator.FormControllers.ToArray())
                    {
                        controller.Form.Close();
                    }
                }

                global::System.Windows.Forms.Application.Exit();
            });
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Dictionary lookup that logs the layout guid on a hit and logs nothing on a miss.
        /// </summary>
        private bool tryGetMonitor(string id, out ManagementMonitor monitor)
        {
            if (_monitors.TryGetValue(id, out monitor))
            {
                Log.Debug(
                    $"Get monitor monitorId={monitor.Id}, layoutId={monitor.LayoutId}");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resolves camera names to adapters and applies a rebuilt layout through func on the UI
        /// thread. Names found among the loaded adapters keep their order, and names not found are
        /// fetched asynchronously and appended after them. For example, names A,B,C with only A and
        /// C loaded give A,C, then B is fetched and the result is A,C,B.
        /// </summary>
        private async Task changeLayout(ManagementMonitor monitor,
            Action<BusinessLayer.Contracts.LogicalObjects.ILayout> func, IEnumerable<string> cameras)
        {
            Log.Debug($"Change layout monitorId={monitor.Id}, layoutId={monitor.LayoutId}, cameras={cameras.Count()}");

            var adaptersLoaded = HttpApi.BusinessLayerProvider.GetAvailableCameraAdapters();

            var cameraAdapters = cameras
                .Select(camera => adaptersLoaded.FirstOrDefault(adapter => adapter.Name == camera)).Where(elem => elem != null)
                .ToList();

            // Duplicate names each resolve to an adapter, so a duplicate alone does not trigger
            // the fetch. Only names missing from the loaded adapters do.
            if (cameraAdapters.Count != cameras.Count())
            {
                var intersectedCameras = cameras
                    .Where(cam => cameraAdapters.All(adapter => adapter.Name != cam));

                cameraAdapters.AddRange(await HttpApi.BusinessLayerProvider.GetCameraAdaptersAsync(intersectedCameras));
            }

            synchronizeInvoke.SyncMarshalToUIThreadIfRequired(() =>
            {
                var layout = HttpApi.LayoutManager.CreateLayout(cameraAdapters);
                // The layout reuses the monitor's guid, so each rebuild keeps the identity chosen
                // when the monitor was created.
                layout.LayoutGuid = monitor.LayoutId;

                func.Invoke(layout);
            });
        }

        /// <summary>
        /// Treats Position as percentages of the screen size, offset from the working area's
        /// origin, with integer division after multiplying. For example, a 1920x1080 screen whose
        /// working area starts at 0,0 with Position 50,0,50,100 gives 960,0,960,1080. Width and
        /// height never drop below 10 pixels.
        /// </summary>
        private Rectangle createNewBounds(ScreenEx screen, Rectangle position)
        {
            var screenWidth = screen.Bounds.Size.Width;
            var screenHeight = screen.Bounds.Size.Height;
            return new Rectangle(screen.WorkingArea.Location.X + position.X * screenWidth / 100,
                screen.WorkingArea.Location.Y + position.Y * screenHeight / 100,
                Math.Max(10, position.Width * screenWidth / 100),
                Math.Max(10, position.Height * screenHeight / 100));
        }

        /// <summary>
        /// Appends the requested names to the names already in the current layout, without removing
        /// duplicates. If there is no current layout, only the requested cameras are used.
        /// </summary>
        private async void addCameras(ManagementMonitor monitor, string[] cameras)
        {
            if (cameras == null)
            {
                return;
            }

            var cameraNames = monitor.Controller.MonitorController.CurrentLayout?.ContainedCameras.Select(cam => cam.Name) ?? new List<string>();

            await changeLayout(monitor, layout =>
                {
                    ((ILayoutMonitorController)monitor.Controller.MonitorController).ApplyLayout(layout);
                }, cameraNames.Concat(cameras)
            );
        }

        /// <summary>
        /// Moves the matching channels into the archive at the given time. Channels are set to
        /// Splash before parsing, so they change state even if the timestamp is rejected. The
        /// parsed time has no kind, so ToLocalTime treats it as UTC and converts it to local time.
        /// </summary>
        private void setArchiveTime(ManagementMonitor monitor, string timestamp, string[] cameras)
        {
            if (timestamp == null)
            {
                return;
            }

            if (cameras == null)
            {
                return;
            }

            var formController = (Controllers.BaseFormController)monitor.Controller;

            formController.MonitorController.View.ChannelCollection.Channels
                .Where(ch => cameras.Contains(ch.Camera.Name))
                .ForEach(channel => channel.SetState(VideoChannelStateType.Splash, ""));

            try
            {
                var time = DateTime.ParseExact(timestamp, DATE_TIME_FORMAT, CultureInfo.InvariantCulture).ToLocalTime();

                synchronizeInvoke.SyncMarshalToUIThreadIfRequired(() =>
                {
                    formController.ArchiveController.ChangeArchivePosition(time);
                });
            }
            catch (FormatException)
            {
                Log.Error("Invalid time. Set time in that format " + DATE_TIME_FORMAT);
            }
        }

        /// <summary>
        /// Sets the named cameras' channels back to Online. Names with no channel on this monitor
        /// are ignored.
        /// </summary>
        private void leaveArchiveForCameras(ManagementMonitor monitor, string[] cameras)
        {
            if (cameras == null)
            {
                return;
            }

            monitor.Controller.MonitorController.View.ChannelCollection.Channels
                .Where(ch => cameras.Contains(ch.Camera.Name))
                .ForEach(channel => channel.SetState(VideoChannelStateType.Online, ""));
        }
        /// <summary>
        /// Sets every channel on the monitor to Online, whatever its current state.
        /// </summary>
        private void leaveArchiveForAllCameras(ManagementMonitor monitor)
        {
            monitor.Controller.MonitorController.View.ChannelCollection.Channels
                .ForEach(channel => channel.SetState(VideoChannelStateType.Online, ""));
        }

        /// <summary>
        /// If both values are zero or less, only the current speed is switched to its play form.
        /// Otherwise a section is repeated. A count of 0 becomes int.MaxValue, so duration 30 with
        /// count 0 calls RepeatArchiveSection(30, int.MaxValue). A negative count with a positive
        /// duration is passed through unchanged.
        /// </summary>
        private void playArchive(ManagementMonitor monitor, int archiveDurationTime, int iterationsCount)
        {
            var formController = (Controllers.BaseFormController)monitor.Controller;
            if (archiveDurationTime <= 0 && iterationsCount <= 0)
            {
                synchronizeInvoke.SyncMarshalToUIThreadIfRequired(() =>
                {
                    formController.ArchiveController.ArchiveModel.ChangeArchivePlaySpeed(formController
                        .ArchiveController
                        .ArchiveModel.CurrentPlaySpeed.ToPlay());
                });
                return;
            }

            formController.ArchiveController.LoopPlayController.RepeatArchiveSection(archiveDurationTime, iterationsCount == 0 ? int.MaxValue : iterationsCount);
        }

        /// <summary>
        /// Switches the current speed to its paused form, keeping the speed value that ToPause
        /// derives from it.
        /// </summary>
        private void stopArchive(ManagementMonitor monitor)
        {
            var formController = (Controllers.BaseFormController)monitor.Controller;
            synchronizeInvoke.SyncMarshalToUIThreadIfRequired(() =>
            {
                formController.ArchiveController.ArchiveModel.ChangeArchivePlaySpeed(formController
                    .ArchiveController
                    .ArchiveModel.CurrentPlaySpeed.ToPause());
            });
        }

        /// <summary>
        /// Rebuilds the layout from the current cameras minus the listed names. A null list removes
        /// nothing, and the layout is rebuilt with the same cameras.
        /// </summary>
        private async void removeCameras(ManagementMonitor monitor, string[] cameras)
        {
            await changeLayout(monitor, layout =>
                {
                    ((ILayoutMonitorController)monitor.Controller.MonitorController).ApplyLayout(layout);
                }, monitor.Controller.MonitorController.CurrentLayout?.ContainedCameras.Where(cam => !(cameras?.Contains(cam.Name) ?? false)).Select(cam => cam.Name) ?? new List<string>()
            );
        }

        /// <summary>
        /// Unlike removeCameras, no layout is rebuilt. Every channel is removed directly from the
        /// view, then monitoring stops.
        /// </summary>
        private async void removeAllCameras(ManagementMonitor monitor)
        {
            monitor.Controller.MonitorController.RemoveVideoChannels(monitor.Controller.MonitorController.View.ChannelCollection.Channels);
            monitor.Controller.MonitorController.StopMonitoring();
        }

        /// <summary>
        /// Selects the first channel in view order whose camera is in the list, not the first
        /// listed name. Nothing happens when no channel matches.
        /// </summary>
        private void activateVideoChannel(ManagementMonitor monitor, string[] cameras)
        {
            if (cameras == null)
            {
                return;
            }

            var channel = monitor.Controller.MonitorController.View.ChannelCollection.Channels
                .FirstOrDefault(ch => cameras.Contains(ch.Camera.Name));

            if(channel != null)
            {
                monitor.Controller.MonitorController.View.SelectVideoChannel(channel);
            }
        }

        /// <summary>
        /// Calls ShowForm only when the form is hidden, so repeated activation just logs.
        /// </summary>
        private void showForm(ManagementMonitor monitor)
        {
            var screen = monitor.Controller.Screen;
            if (!monitor.Controller.Form.Form.Visible)
            {
                Log.Debug(
                    $"ShowForm monitorId={monitor.Id}, bounds={screen.Bounds}, screen={screen.DeviceName}");

                monitor.Controller.ShowForm();
                return;
            }
            
            Log.Debug(
                $"The form is already show: monitorId={monitor.Id}, bounds={screen.Bounds}, screen={screen.DeviceName}");
        }

        /// <summary>
        /// Calls HideForm only when the form is visible, so repeated deactivation just logs.
        /// </summary>
        private void hideForm(ManagementMonitor monitor)
        {
            var screen = monitor.Controller.Screen;
            if(monitor.Controller.Form.Form.Visible)
            {
                Log.Debug(
                    $"HideForm monitorId={monitor.Id}, bounds={screen.Bounds}, screen={screen.DeviceName}");
                monitor.Controller.HideForm();
                return;
            }
            
            Log.Debug(
                $"The form is already hidden: monitorId={monitor.Id}, bounds={screen.Bounds}, screen={screen.DeviceName}");
        }

        #endregion

        #region Nested types

        /// <summary>
        /// Ties a caller's monitor id to the form controller that shows it and to the layout guid
        /// reused for every rebuilt layout.
        /// </summary>
        private class ManagementMonitor
        {
            public string Id { get; set; }
            public Guid LayoutId { get; set; }
            public System.Video.Contracts.Controllers.Monitor.IBaseFormController Controller { get; set; }
        }

        #endregion
    }
}
