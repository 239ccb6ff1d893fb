using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    /// <summary>
    /// Builds a camera's video streaming unit for the chosen stream.
    /// </summary>
    public class VideoStreamingUnitFactory : BaseUnitFactory, IVideoStreamingUnitFactory
    {
        public VideoStreamingUnitFactory(IConfigUnit configUnit)
            : base(configUnit)
        {
        }

        public Unit Create(int streamingId)
        {
            SetPropertyValue(PropertyName.StreamingId, streamingId);
            return CreateUnitWithProperties();
        }
    }
}
