/*
 * Describes a telemetry control that is both a test-button control and a WinForms control.
 * Calibration editing raises an event on change. TagNTrack controls are added with an overview
 * camera preview and a camera link view, removed again, and given a validation status.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
    public interface ITelemetryControl : ITestButtonControl, IWinFormsControl
    {
        event EventHandler CalibrationEditingChanged;

        bool CalibrationEditing { get; set; }

        bool PreviewForOverviewCameraVisible { get; set; }

        void AddTagNTrackControls(IDevicePreview previewForOverviewCamera,
                                  ITelemetryToCameraLink telemetryToCameraLinkView);

        void RemoveTagNTrackControls();

        void SetTagNTrackParamsValidationStatus(ValidationSummaryMessage validationStatus);
    }
}
