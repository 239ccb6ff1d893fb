using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    using System.Drawing;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Interface for providing camera telemetry control services.
    /// </summary>
    public interface ITelemetryService : IDisposable
    {
        #region == Properties ==

        /// <summary>
        /// Gets the presets.
        /// </summary>
        IEnumerable<TelemetryPreset> Presets { get; }

        /// <summary>
        /// Gets the tour names.
        /// </summary>
        IEnumerable<string> Tours { get; }

        /// <summary>
        /// Gets the camera object for which current instance has been created for.
        /// </summary>
        ICameraAdapter Camera { get; }

        /// <summary>
        /// Gets a value indicating the last preset number.
        /// </summary>
        int MaxAllowedPresetNumber { get; }

        /// <summary>
        /// Gets a value, indicating whether to switch DiscreteControllnig to ContinouslyControlling.
        /// </summary>
        bool IsDiscreteOverContinous { get; }

        /// <summary>
        /// Gets or sets a value, indicating whether the continues module has been selected to make a command.
        /// </summary>
        bool IsContinuesModeSelected { get; set; }

        #endregion

        #region == Events ==

        /// <summary>
        /// Raised once LoadPresetsAsync has filled Presets.
        /// </summary>
        event EventHandler PresetCollectionLoaded;

        /// <summary>
        /// Raised once LoadToursAsync has filled Tours.
        /// </summary>
        event EventHandler ToursCollectionLoaded;

        /// <summary>
        /// Raised after a preset is set up or removed.
        /// </summary>
        event EventHandler PresetCollectionChanged;

        /// <summary>
        /// Payload is the new patrol state.
        /// </summary>
        event DataEventHandler<bool> PatrolStateChanged;

        /// <summary>
        /// Raised when the control session to the camera drops; commands are expected to fail until
        /// it is re-established.
        /// </summary>
        event EventHandler SessionLost;

        #endregion

        #region == Methods ==

        /// <summary>
        /// Releases underlying proxy
        /// </summary>
        bool ReleaseSession();

        /// <summary>
        /// Get available telemetry mode for the specified camera
        /// </summary>
        AvailableTelemetryMode GetAvailableTelemetryMode();

        /// <summary>
        /// Loads preset collection
        /// </summary>
        Task LoadPresetsAsync();

        /// <summary>
        /// Loads tour collection
        /// </summary>
        Task LoadToursAsync();

        /// <summary>
        /// Recalls preset by number.
        /// </summary>
        /// <param name="presetNumber">The preset number.</param>
        void RecallPreset(int presetNumber);

        /// <summary>
        /// Recalls tour by name.
        /// </summary>
        /// <param name="tourName">Name of the tour.</param>
        void RecallTour(string tourName);

        /// <summary>
        /// Sets up the specified preset.
        /// </summary>
        /// <param name="preset">The preset to add or change.</param>
        bool SetupPreset(TelemetryPreset preset);

        /// <summary>
        /// Removes the preset by given preset number
        /// </summary>
        /// <param name="presetNumber">The preset number</param>
        bool RemovePreset(int presetNumber);

        /// <summary>
        /// Removes the tour.
        /// </summary>
        /// <param name="tourName">Name of the tour.</param>
        bool RemoveTour(string tourName);
        
        /// <summary>
        /// Adds the tour.
        /// </summary>
        /// <param name="tourName">Name of the tour.</param>
        /// <param name="body">The body.</param>
        bool AddTour(string tourName, IList<string[]> body);

        /// <summary>
        /// Enables or disables continiues focus
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <param name="newLeverPosition">The new lever position.</param>
        void Focus(TelemetryParamMode mode, double newLeverPosition);

        /// <summary>
        /// Autofocuses this instance.
        /// </summary>
        void AutoFocus();

        /// <summary>
        /// Enables or disables continiues iris
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <param name="newLeverPosition">The new lever position.</param>
        void Iris(TelemetryParamMode mode, double newLeverPosition);

        /// <summary>
        /// Auto iris
        /// </summary>
        void AutoIris();

        /// <summary>
        /// Enables or disables continiues zoom
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <param name="newLeverPosition">The new lever position.</param>
        void Zoom(TelemetryParamMode mode, double newLeverPosition);

        /// <summary>
        /// Zooms to the specified absolute position.
        /// </summary>
        /// <param name="absolutePosition">The absolute position.</param>
        void ZoomToPoint(AbsolutePositionInformation absolutePosition);

        /// <summary>
        /// Asks the camera to follow a point in the named analytics stream; the coordinate range is
        /// not fixed by this contract.
        /// </summary>
        void TrackPoint(string vmdaName, PointF position);

        /// <summary>
        /// Enables or disables continous move for telemetry camera(left/right/up/down)
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <param name="horizontalValue">movement in X axe (left/right)</param>
        /// <param name="verticalValue">movement in Y axe (up/down)</param>
        void Move(TelemetryParamMode mode, double horizontalValue, double verticalValue);

        /// <summary>
        /// Makes a move to a given point. Point should be a relative point to a
        /// layout with values from [0..1; 0..1].
        /// </summary>
        /// <param name="center">The point.</param>
        void PointMove(PointF center);

        /// <summary>
        /// Makes a move and a scale to a given area. Point should be a relative point 
        /// to a layout with values from [0..1; 0..1].
        /// </summary>
        /// <param name="area">The area to zoom.</param>
        void AreaZoom(RectangleF area);

        /// <summary>
        /// Sends test command.
        /// </summary>
        void Test();

        /// <summary>
        /// Retrieve the current patrol state for the specified camera.
        /// </summary>
        bool IsPatrolStateOn();

        /// <summary>
        /// Sets patrol state asynchronously.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <param name="token">The token.</param>
        Task SetPatrolStateAsync(bool state, CancellationToken token);

        #endregion
    }
}
