/*
 * Holds two freely settable long revision counters, one for camera clients and one for cameras.
 */
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;


namespace DRAREREX.BusinessLayer.Configuration
{
    public class Revisions 
    {
        #region Public area

        public long CameraClient { get; set; }
        public long Camera { get; set; }

        #endregion // Public area
    }
}
