/*
 * A unit type for visual elements, with an embedded flag fixed at construction and an optional
 * geometry element name.
 */
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    public class VisualElementType : UnitType
    {
        private bool _isEmbeded;
        private string _geometryElement;

        public VisualElementType(Driver driver, string groupName, string id, string localizationKey, bool isEmbeded)
            : base(driver, groupName, id, localizationKey)
        {
            _isEmbeded = isEmbeded;
        }

        /// <summary>
        /// The longer form also sets count limits and geometry. The shorter one leaves MinCount 0,
        /// MaxCount uint.MaxValue and GeometryElement null.
        /// </summary>
        public VisualElementType(Driver driver, string groupName, string id, string localizationKey, bool isEmbeded, string geometryElement, uint minCount, uint maxCount)
            : this(driver, groupName, id, localizationKey, isEmbeded)
        {
            this.MinCount = minCount;
            this.MaxCount = maxCount;
            this.GeometryElement = geometryElement;
        }

        public bool IsEmbeded
        {
            get { return _isEmbeded; }
        }

        public string GeometryElement
        {
            get { return _geometryElement; }
            // The internal setter lets the parser assign the geometry after construction.
            internal set 
            {
                _geometryElement = value;
            } 
        }
    }
}
