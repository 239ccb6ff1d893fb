/*
 * Keeps the monitor number the application was started with and turns it into the window title
 * suffix, so an instance started for a monitor gets a distinct name.
 */
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility.Contracts;

namespace DRAREREX.Application.LanriNix
{
    public class ApplicationEnvironment : IApplicationEnvironment
    {
        private readonly int _applicationStartMonitorParameter;


	    public string ApplicationName
        {
            get
            {
                return string.Format("{0} {1}", StringResources.LanriNix_Title, ApplicationSuffix);                
            }
        }
        public string ApplicationSuffix
        {
            get
            {
                // Program passes 0 when no MONITOR argument was given. For example, 2 gives the
                // name "<title> 2", while 0 gives "<title> " with a trailing space, because the
                // format always inserts the separator.
                if (_applicationStartMonitorParameter <= 0)
                {
                    return string.Empty;
                }
                return _applicationStartMonitorParameter.ToString();
            }
        }
	    public bool IsTrayIconSupported
	    {
            get
            {
                return true;
            }
	    }


        public ApplicationEnvironment(int monitorNumberParameter)
        {
            _applicationStartMonitorParameter = monitorNumberParameter;
        }
    }
}
