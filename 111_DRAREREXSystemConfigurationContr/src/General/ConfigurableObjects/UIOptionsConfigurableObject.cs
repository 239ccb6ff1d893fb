/*
 * Edits UI options through a UIOptionsEditor whose values are read from and written to
 * ConfigurationManager.UIOptions directly. Editor PropertyChanged events only mark the object
 * Changed; values are collected at save time. Saving copies every editor field onto the manager's
 * options, saves them, calls NGPOptionsHelper.UpdateNGPOptions and resets the status. Cancel and
 * UI options change notifications repopulate the editor with the handler detached. A separate
 * cloned business object is refreshed on cancel.
 */
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;
using System.Threading.Tasks;

namespace DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects
{
    public class UIOptionsConfigurableObject : BaseGeneralSettingsConfigurableObject<IUIOptions>
    {
        #region Private members

        /// <summary>
        /// Set by CreateEditor. updateUIOptions reads it without a null check, so SaveChanges needs
        /// the editor to exist.
        /// </summary>
        private UIOptionsEditor _editor;

        #endregion


        #region Constructors

        private UIOptionsConfigurableObject(IUIOptions uiOptions, IConfigurationManager configurationManager)
            : base(uiOptions, StringResources.UIOptionsEditor_Caption, DisplayableObjectType.UIOptionsConfigurableObject, configurationManager)
        {
        }

        #endregion


        #region Public methods

        public static UIOptionsConfigurableObject Create(IConfigurationManager configurationManager)
        {
            return new UIOptionsConfigurableObject(getUIOptions(configurationManager), configurationManager);
        }

        public override async Task SaveChanges()
        {
            // Editor values are written and saved before NGP options are updated, and only then is
            // the status cleared.
            ConfigurationManager.SaveUIOptions(updateUIOptions());
            NGPOptionsHelper.UpdateNGPOptions();
            EditingStatus = EditingStatus.Unchanged;
        }

        public override void CancelChanges()
        {
            // The editor is reloaded from the manager's current options first, then the business
            // object is replaced by a fresh Clone.
            updateEditor();
            UpdateBusinessObject();
            EditingStatus = EditingStatus.Unchanged;
        }

        #endregion


        #region Protected methods

        protected override BaseGeneralSettingsEditor CreateEditor()
        {
            _editor = new UIOptionsEditor();
            _editor.PropertyChanged += editor_PropertyChanged;

            return _editor;
        }

        private void editor_PropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {
            // No values are copied here; edits stay in the editor until SaveChanges reads them.
            EditingStatus = EditingStatus.Changed;
        }

        protected override void OnEditorCreated()
        {
            updateEditor();
        }

        private IUIOptions updateUIOptions()
        {
            // Fields are assigned onto the object that ConfigurationManager.UIOptions returns, not
            // onto the cloned business object.
            IUIOptions uiOptions = ConfigurationManager.UIOptions;

            uiOptions.EnableHWDecoding = _editor.EnableHWDecoding;
            uiOptions.ActivateImageDecimation = _editor.ActivateImageDecimation;
            uiOptions.VideoFrameButtonDock = _editor.VideoFrameButtonDock;
            uiOptions.NoDateOnScreenControls = _editor.NoDateOnScreenControls;
            // Some editor names differ from the option names, such as UseFullScreenOnMain and
            // ShowHintsCheckBox. A new option must be mapped here and in updateEditor.
            uiOptions.UseFullScreenOnMainMonitor = _editor.UseFullScreenOnMain;
            uiOptions.UseFullScreenOnAdditionMonitor = _editor.UseFullScreenOnAddition;
            uiOptions.UseVideoWallModeOnMainMonitor = _editor.UseVideoWallModeOnMain;
            uiOptions.UseVideoWallModeOnAdditionMonitor = _editor.UseVideoWallModeOnAddition;
            uiOptions.ShowOnScreenControlsIfChannelSelected = _editor.ShowOnScreenControlsIfChannelSelected;
            uiOptions.SortDeviceTreeByName = _editor.SortDeviceTreeByName;
            uiOptions.LayoutSortMode = _editor.LayoutSortMode;
            uiOptions.PagingTime = _editor.PagingTime;
            uiOptions.ShowCameraId = _editor.ShowCameraId;
            uiOptions.ShowHints = _editor.ShowHintsCheckBox;
            uiOptions.IsSmoothMotionAllowed = _editor.IsSmoothMotionAllowed;
            uiOptions.ShowVideoRenderingStatistics = _editor.ShowVideoRenderingStatistics;
            uiOptions.DisableAlertPreview = _editor.DisableAlertPreview;
            uiOptions.MapAutoZoomOnAlert = _editor.MapAutoZoomOnAlert;
            uiOptions.AdjustVideoFrameBorder = _editor.AdjustVideoFrameBorder;
            uiOptions.KeepAspectRatio = _editor.KeepAspectRatio;
            uiOptions.HideSidePanelsWhileVideoDisplayTileMaximized = _editor.HideSidePanelsWhileVideoDisplayTileMaximized;
            uiOptions.MaximizeCellOnDoubleClick = _editor.MaximizeCellOnDoubleClick;
            uiOptions.ShowTimeInLiveMode = _editor.ShowTimeInLiveMode;
            uiOptions.ShowOnlyActiveDevices = _editor.ShowOnlyActiveDevices;

            return uiOptions;
        }

        private void updateEditor()
        {
            if (_editor == null)
            {
                return;
            }

            // Detached so the assignments below do not mark the object Changed.
            _editor.PropertyChanged -= editor_PropertyChanged;

            IUIOptions uiOptions = ConfigurationManager.UIOptions;

            // Sets the same 24 properties that updateUIOptions reads back, in a different order.
            _editor.EnableHWDecoding = uiOptions.EnableHWDecoding;
            _editor.ActivateImageDecimation = uiOptions.ActivateImageDecimation;
            _editor.VideoFrameButtonDock = uiOptions.VideoFrameButtonDock;
            _editor.ShowOnScreenControlsIfChannelSelected = uiOptions.ShowOnScreenControlsIfChannelSelected;
            _editor.SortDeviceTreeByName = uiOptions.SortDeviceTreeByName;
            _editor.LayoutSortMode = uiOptions.LayoutSortMode;
            _editor.NoDateOnScreenControls = uiOptions.NoDateOnScreenControls;
            _editor.UseFullScreenOnMain = uiOptions.UseFullScreenOnMainMonitor;
            _editor.UseFullScreenOnAddition = uiOptions.UseFullScreenOnAdditionMonitor;
            _editor.UseVideoWallModeOnMain = uiOptions.UseVideoWallModeOnMainMonitor;
            _editor.UseVideoWallModeOnAddition = uiOptions.UseVideoWallModeOnAdditionMonitor;
            _editor.PagingTime = uiOptions.PagingTime;
            _editor.ShowCameraId = uiOptions.ShowCameraId;
            _editor.ShowHintsCheckBox = uiOptions.ShowHints;
            _editor.IsSmoothMotionAllowed = uiOptions.IsSmoothMotionAllowed;
            _editor.ShowVideoRenderingStatistics = uiOptions.ShowVideoRenderingStatistics;
            _editor.DisableAlertPreview = uiOptions.DisableAlertPreview;
            _editor.MapAutoZoomOnAlert = uiOptions.MapAutoZoomOnAlert;
            _editor.AdjustVideoFrameBorder = uiOptions.AdjustVideoFrameBorder;
            _editor.KeepAspectRatio = uiOptions.KeepAspectRatio;
            _editor.HideSidePanelsWhileVideoDisplayTileMaximized = uiOptions.HideSidePanelsWhileVideoDisplayTileMaximized;
            _editor.MaximizeCellOnDoubleClick = uiOptions.MaximizeCellOnDoubleClick;
            _editor.ShowTimeInLiveMode = uiOptions.ShowTimeInLiveMode;
            _editor.ShowOnlyActiveDevices = uiOptions.ShowOnlyActiveDevices;

            _editor.PropertyChanged += editor_PropertyChanged;
        }

        protected override void OnConfigurationChanged(ConfigurationSettingsGroup group)
        {
            // Skips other groups, and skips while edits are pending so the user's unsaved values
            // are not overwritten.
            if (group != ConfigurationSettingsGroup.UIOptions || EditingStatus == EditingStatus.Changed)
            {
                return;
            }

            updateEditor();
        }

        protected override void UpdateBusinessObject()
        {
            // Refreshes the business object from a new Clone of the manager's options.
            UpdateBusinessObject(getUIOptions(ConfigurationManager));
        }

        #endregion


        private static IUIOptions getUIOptions(IConfigurationManager configurationManager)
        {
            // Used by Create and UpdateBusinessObject, so the business object is always a Clone
            // result, separate from the options updateUIOptions writes to.
            return configurationManager.UIOptions.Clone();
        }
    }
}
