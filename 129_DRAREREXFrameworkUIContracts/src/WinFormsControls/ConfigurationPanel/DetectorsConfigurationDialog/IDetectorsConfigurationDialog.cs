/*
 * Describes the detectors dialog view its controller drives. It exposes a primitive view, the
 * event strip, and the host, grid and global tracker controls. Separate methods switch the shown
 * controls to suit the selected object: detector, host, recognizer, global tracker, dummy object
 * or sensor. It also sets the apply button's text and enablement and raises an event when device
 * or folder mode changes.
 */
using System;

using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog
{
    public partial interface IDetectorsConfigurationDialog : ICommonConfigurationDialog
    {
        IPrimitiveView PrimitiveView { get; }
        
        IDetectorEventsStrip DetectorEventsStrip { get;}
        
        bool NeedToBanSaving { get; set; }
        
        ConfigurationDialogShowMode ShowMode { get; }
        
        void RefreshView(bool resetExpandedState = false);
        
        /// <summary>
        /// Takes the selected descriptor plus flags for rule engine, hiding the programming tab,
        /// edit permission and calibration support.
        /// </summary>
        void ShowControlsIfDetectorIsSelected(DRAREREX.Framework.UI.Utility.PropertyGridCustomization.IBaseObjectDescriptor configurationObject, bool isRuleEngine, bool hideProgrammingTab, bool isEditAllowed, bool isCalibrationSupport);

        void UpdatePerspectiveCalibrationAvailability(bool isCalibrationSupport);

        void ShowControlsIfHostIsSelected();
        
        void ShowControlsIfRealtimeRecognizerIsSelected();
        
        void ShowControlsIfGlobalTrackerIsSelected();
        
        void ShowControlsIfDummyObjectIsSelected();
        
        void ShowControlsIfSensorIsSelected(Object configurationObject, bool editAllowed, bool autoRuleView, bool eventStrip);
        
        void SetApplyButtonText(String text);
        
        void SetApplyButtonEnabled(bool enabled);
        
        event EventHandler DeviceOrFolderModeChanged;
        
        IHostInfoControl HostControl { get; }
        
        DeviceConfigurationDialog.IGridControl GridControl { get; }
        
        IGlobalTrackerControl GlobalTrackerControl { get; }
    }
}
