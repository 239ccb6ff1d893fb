/*
 * Factory for play control states: archive playback, time compressor playback, or a state without
 * buttons.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl
{
    public interface IBehaviourStateFactory
    {
        IPlayControlState CreateArchivePlayControlState();
        IPlayControlState CreateTimeCompressorPlayControlState();
        IPlayControlState CreateWithoutButtonState();
    }
}
