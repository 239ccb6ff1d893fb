/*
 * A unit type for video sources that keeps its streaming property and its detector property
 * outside the general property dictionary and exposes them separately.
 */
using System.Collections.Generic;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    public class VideoSourceType : UnitType
    {
        private UnitProperty _videoStreams;
        private UnitProperty _detectors;

        public VideoSourceType(Driver driver, string groupName, string id, string localizationKey, IEnumerable<UnitProperty> properties, int index = 0)
            : base(driver, groupName, id, localizationKey, index)
        {
            if (properties != null)
            {
                foreach (UnitProperty property in properties)
                {
                    // Calls base.AddProperty directly, so properties passed here skip the routing
                    // below and all land in the dictionary, even one named videoStreaming.
                    base.AddProperty(property);
                }
            }
        }

        public override void AddProperty(UnitProperty property)
        {
            GuardBl.ArgumentNotNull(property, "property");

            switch (property.Name)
            {
                case Terms.Node.videoStreaming:
                    // Routed names overwrite, so the last videoStreaming or detector/detectorRef
                    // property added wins, unlike the base dictionary, which keeps the first.
                    _videoStreams = property;
                    break;

                case Terms.Node.detectorRef:
                case Terms.Node.detector:
                    _detectors = property;
                    break;

                default:
                    base.AddProperty(property);
                    break;
            }
        }

        public UnitProperty VideoStreams
        {
            get { return _videoStreams; }
        }

        public UnitProperty Detectors
        {
            get { return _detectors; }
        }
    }
}
