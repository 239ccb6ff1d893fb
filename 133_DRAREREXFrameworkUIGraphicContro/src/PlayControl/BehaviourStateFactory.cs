/*
 * Builds the concrete IPlayControlState objects for one play control. Each Create call returns a
 * new state that shares the same PlayControl and SpringLayout, so switching states re-targets the
 * same widgets and layout.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;

namespace DRAREREX.Framework.UI.GraphicControls.PlayControl
{
    public class BehaviourStateFactory : IBehaviourStateFactory
    {
        private readonly PlayControl _playControl;
        private readonly Layouts.SpringLayout _layout;

        /// <summary>
        /// Guard.ArgumentNotNull checks both arguments here, once, so every state created later
        /// gets the values it stored.
        /// </summary>
        public BehaviourStateFactory(PlayControl playControl, Layouts.SpringLayout layout)
        {
            _playControl = Guard.ArgumentNotNull(playControl, nameof(playControl));
            _layout = Guard.ArgumentNotNull(layout, nameof(layout));
        }

        public IPlayControlState CreateArchivePlayControlState()
        {
            return new ArchivePlayControlState(_playControl, _layout);
        }

        public IPlayControlState CreateTimeCompressorPlayControlState()
        {
            return new TimeCompressorPlayControlState(_playControl, _layout);
        }

        public IPlayControlState CreateWithoutButtonState()
        {
            return new WithoutButtonState(_playControl, _layout);
        }
    }
}
