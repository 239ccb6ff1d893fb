/*
 * Immutable request to move a camera to a given arm state, with an optional timeout in minutes
 * that defaults to zero.
 */
using Norvivio.Bl.Events;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    public class ArmStateChangeRequest
    {
        public CameraArmStateEvent.Types.ECameraArmState State { get; }
        public int TimeoutMinutes { get; }

        public ArmStateChangeRequest(CameraArmStateEvent.Types.ECameraArmState state, int timeoutMinutes = 0) {
            State = state;
            TimeoutMinutes = timeoutMinutes;
        }
    }
}
