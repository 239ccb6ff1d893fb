using garvito.ngp.Common.Config;

namespace MMSS_CONF_GUI
{
    /// <summary>
    /// The mask a heat map applies to one of its sources.
    /// </summary>
    public class MaskConfig
    {
    }

    /// <summary>
    /// Configuration of a heat-map builder service: its sources, each with its mask.
    /// </summary>
    public class HeatMapConfig : BoostConfig
    {
        public BoostMap<string, MaskConfig> sources = new BoostMap<string, MaskConfig>();
    }
}
