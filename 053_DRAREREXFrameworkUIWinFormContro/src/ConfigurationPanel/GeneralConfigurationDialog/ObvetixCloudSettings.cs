/*
 * Holds a token, a proxy configuration and a cloud URL as settable properties, with no checks.
 */
using System;
using Norvivio.Bl.Cloud;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    public class ObvetixCloudSettings
    {
        public ObvetixCloudSettings()
        {
            
        }
        public String Token { get; set; }
        public ProxyConfig Proxy { get; set; }
        public String CloudUrl { get; set; } 
    }


}
