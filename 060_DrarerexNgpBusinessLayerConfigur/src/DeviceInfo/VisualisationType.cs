/*
 * Visualisation unit types: a fixed kind plus a mutable dictionary of element styles, each giving
 * a processing type, image, color, width and polyline style.
 */
using System.Collections.Generic;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    #region Сlasses for visualization type

    public class VisualisationElementType
    {
        public EProcessingTypes ProcessingType { get; set; }
        public string Image { get; set; }
        public System.Drawing.Color Color { get; set; }
        public int Width { get; set; }
        public EPolylineStyles Style { get; set; }
    }

    #endregion

    public class VisualisationType : UnitType
    {
        public Dictionary<string, VisualisationElementType> Elements;
        public EVisualizationTypes Type { get; private set; }

        public VisualisationType(Driver driver, string groupName, string id, string localizationKey, EVisualizationTypes type)
            : base(driver, groupName, id, localizationKey)
        {
            this.Type = type;
            // Elements is a public field that starts empty; callers add entries directly and can
            // even replace the dictionary.
            Elements = new Dictionary<string, VisualisationElementType>();
        }
    }
}
