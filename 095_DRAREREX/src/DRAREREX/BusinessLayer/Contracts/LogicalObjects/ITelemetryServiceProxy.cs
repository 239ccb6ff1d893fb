using DRAREREX.BusinessLayer.Contracts.Domain;
using System.Drawing;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    /// <summary>
    /// Async camera control without modes; moves take lever values directly.
    /// </summary>
    public interface ITelemetryServiceProxy
    {
        /// <summary>
        /// Lets callers check which control types the camera supports before issuing commands.
        /// </summary>
        AvailableTelemetryMode GetAvailableTelemetryMode();
        /// <summary>
        /// Lever position is a signed speed; sign gives direction.
        /// </summary>
        Task FocusAsync(double newLeverPosition);
        void AutoFocus();
        Task IrisAsync(double newLeverPosition);
        void AutoIris();
        Task ZoomAsync(double newLeverPosition);
        /// <summary>
        /// Both axes are sent in one call so diagonal moves stay in sync.
        /// </summary>
        Task MoveAsync(double horizontalValue, double verticalValue);
        /// <summary>
        /// Absolute position as opposed to the relative lever values.
        /// </summary>
        Task ZoomToPointAsync(AbsolutePositionInformation position);
        Task TrackPointAsync(string vmdaName, PointF position);
        /// <summary>
        /// Center uses relative coordinates in 0..1, as in ITelemetryService.PointMove.
        /// </summary>
        Task PointMoveAsync(PointF center);
        /// <summary>
        /// Sends a test command to the camera.
        /// </summary>
        Task TestAsync();
        /// <summary>
        /// Selects and recalls the preset of this number (ITelemetryController's member, called by the joystick's RecallPresetCommand).
        /// </summary>
        void RecallPreset(int number);
        /// <summary>
        /// Patrol state of the connected camera; setting it switches the patrol (the joystick's PatrolActivateCommand).
        /// </summary>
        bool IsPatrolActive { get; set; }
        /// <summary>
        /// Sets up (or overwrites) the preset of its number (the joystick's SetupPresetCommand).
        /// </summary>
        void SetupPreset(TelemetryPreset preset);
        /// <summary>
        /// Removes the preset of this number (the joystick's RemovePresetCommand).
        /// </summary>
        void RemovePreset(int number);
    }
}
