/*
 * Immutable pair of a viewport id and its play state, both fixed in the constructor and read-only.
 */
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer
{
    public class AudioData
    {
        public int NgpViewportId { get; }

        public PlayState PlayState { get; }

        public AudioData(int ngpViewportId, PlayState playState)
        {
            NgpViewportId = ngpViewportId;
            PlayState = playState;
        }
    }
}
