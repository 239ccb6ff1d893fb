using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map
{
    /// <summary>
    /// Map animation settings
    /// </summary>
    public class MapAnimationSettings : IMapAnimationSettings
    {
        /// <summary>
        /// Used in place of configured times when animation is off, so transitions still run but
        /// finish almost at once.
        /// </summary>
        private const int DISABLED_ANIMATION_TIME = 10;

        /// <summary>
        /// Configured times are read on each access, so storage changes apply to the next
        /// transition.
        /// </summary>
        private readonly IConfigurationStorage _configuration = ServiceLocator.GetInstance<IConfigurationStorage>().ArgumentNotNull("configurationStorage");

        /// <summary>
        /// Gets or sets a value indicating whether to animate objects during map transitions.
        /// If the animation is disabled, a short fixed animation time is used
        /// </summary>
        public bool IsAnimationEnabled { get; set; }

        /// <summary>
        /// Map slide animation time (sec)
        /// </summary>
        public int MapSlideAnimationTime
        {
            get
            {
                if (!IsAnimationEnabled)
                {
                    return DISABLED_ANIMATION_TIME;
                }

                return _configuration.MapSlideAnimationTime;
            }
        }

        /// <summary>
        /// The link lines animation time (sec)
        /// </summary>
        public int LinkLineAnimationTime => _configuration.LinkLineAnimationTime;

        /// <summary>
        /// The map only view mode transformation time (sec)
        /// </summary>
        public int MapOnlyViewModeTransformationTime
        {
            get
            {
                if (!IsAnimationEnabled)
                {
                    return DISABLED_ANIMATION_TIME;
                }

                return  _configuration.MapOnlyViewModeTransformationTime;
            }
        }

        /// <summary>
        /// The immersion mode transformation time (sec)
        /// </summary>
        public int ImmersionModeTransformationTime
        {
            get
            {
                if (!IsAnimationEnabled)
                {
                    return DISABLED_ANIMATION_TIME;
                }

                return _configuration.ImmersionModeTransformationTime;
            }
        }
    }
}
