/*
 * Declares widget contracts for a panel that shows a tree of objects with checkable cameras, and
 * for a tab panel that reports view selection.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
  public interface IObjectTreePanel : IWidget
  {
    #region props
    ISimpleButton ToObjectTreeButton { get; }

    IToggleButton PinUnpinObjectTreeButton { get; }
    #endregion

    #region funcs

    void SelectFirstItem();

    /// <summary>
    /// Changes the monitoring mode.
    /// </summary>
    void SetMonitoringMode(MonitoringModeType mode);

    void Subscribe(ObservableCollection<ICameraAdapter> selectedCameras);
    /// <summary>
    /// Asynchronously builds the tree from a folder, given search text, the monitoring mode and the
    /// selected cameras collection; the returned Task lets callers await loading.
    /// </summary>
    Task InitTreeAsync(IFolder folder, string textSearch, MonitoringModeType mode, ObservableCollection<ICameraAdapter> selectedCameras, bool clear, bool imeMode);
    void UpdateCheckedCamera(ICameraAdapter camera);
    /// <summary>
    /// Has the event-handler signature, so it can be attached directly to a configuration-changed
    /// event.
    /// </summary>
    void ConfigurationManager_ConfigurationChanged(object sender, DataEventArgs<ConfigurationSettingsGroup> e);
    #endregion

    #region events

    event KeyValueDataEventHandler<object, bool> ObjectSelected;
    /// <summary>
    /// The tuple carries the camera, a flag and a CancelEventArgs through which a handler can ask
    /// to cancel the change.
    /// </summary>
    event DataEventHandler<ValueTuple<ICameraAdapter, bool, CancelEventArgs>> CameraCheckedChanging;
    event KeyValueDataEventHandler<ICameraAdapter, bool> CameraCheckedChanged;
    event DataEventHandler<object> CameraDragStarted;
    event EventHandler LoadComplete;
    #endregion
  }

  /// <summary>
  /// A separate widget that raises ViewSelected with a ViewType and also follows the monitoring
  /// mode.
  /// </summary>
  public interface IObjectTreeTabPanel : IWidget
  {
    #region Events

    event DataEventHandler<ViewType> ViewSelected;

    #endregion
    void SetMonitoringMode(MonitoringModeType mode);
  }
}
