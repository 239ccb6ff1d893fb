/*
 * Provides an inert ITelemetryPanel on top of Widget. Every method body is empty, and the plain
 * boolean properties only store what callers set. The remaining members return fixed values, so
 * code written against the telemetry panel contract can run with no lever, joystick, preset or
 * tour behaviour behind it.
 */
namespace DRAREREX.Framework.UI.GraphicControls.TelemetryPanel
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Drawing;

    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.TelemetryPanel;
    using DRAREREX.Framework.UI.GraphicControls.Widget;
    using DRAREREX.Framework.Utility;

    public class DummyTelemetryPanel : Widget, ITelemetryPanel
    {
        /// <summary>
        /// All three arguments go to the Widget base unchanged, and no other state is set up.
        /// </summary>
        public DummyTelemetryPanel(string skinId, IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory)
            : base(skinId, renderer, layerFactory)
        {
        }

        public bool IsWaitingLogoVisible { set; get; }

        public int DiscreteJoystickStep
        {
            // Fixed at 0; nothing in this class changes it.
            get { return 0; }
        }

        public bool IsContinuousMode
        {
            // Fixed at true, so callers always see continuous mode; SetControlsAvailability
            // ignores its arguments and cannot switch it.
            get { return true; }
        }

        /// <summary>
        /// The private setter is not called in this class, so the value stays at its default of
        /// null.
        /// </summary>
        public TelemetryPreset SelectedPreset { get; private set; }

        public bool IsPatrolActive { set; get; }

        public void InitPresetView(IEnumerable<TelemetryPreset> presetCollection, int? selectedPresetNumber)
        {
        }

        public void InitToursView(IEnumerable<string> tours)
        {
        }

        public void InitPresetViewToWaitingState()
        {
        }

        public void SelectPreset(int presetNumber)
        {
        }

        public bool SelectAndRecallPreset(int presetNumber)
        {
            // Always reports that no preset was selected and recalled, whatever number is passed.
            return false;
        }

        public void SetControlsAvailability(AvailableTelemetryMode availableMode, bool isContinuesModeSelected)
        {
        }

        public void SetMaxAllowedPresetNumber(int maxAllowedPresetNumber)
        {
        }

        public void SetFocusLeverPosition(double leverPosition)
        {
        }

        public void SetIrisLeverPosition(double leverPosition)
        {
        }

        public void SetZoomLeverPosition(double leverPosition)
        {
        }

        public void SetJoystickPosition(PointF position)
        {
        }

        public bool PresetPanelEnabled { set; get; }

        public bool PatrolButtonEnabled { set; get; }

        public void ShowBlockingInfo(bool enable, string text)
        {
        }

        public event DataEventHandler<bool> PatrolStateChangeRequested;

        public event EventHandler ContinuesModeSelectionChanged;

        public event DataEventHandler<int> PresetRecalled;

        public event DataEventHandler<int> PresetRemoved;

        public event DataEventHandler<TelemetryPreset> PresetEdited;

        public event DataEventHandler<TelemetryPreset> PresetAdded;

        public event DataEventHandler<string> TourRemoved;

        public event DataEventHandler<Pair<string, IList<string[]>>> TourAdded;

        public event EventHandler AutoFocusPressed;

        public event EventHandler UnlockPressed;

        public event DataEventHandler<double> FocusLeverPositionChanged;

        public event DataEventHandler<double> IrisLeverPositionChanged;

        public event DataEventHandler<double> ZoomLeverPositionChanged;

        public event DataEventHandler<PointF> JoystickPositionChanged;

        public event DataEventHandler<string> TourRecalled;
    }
}
