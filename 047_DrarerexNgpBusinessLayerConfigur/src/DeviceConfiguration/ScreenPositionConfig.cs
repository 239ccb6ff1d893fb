/*
 * Makes a rectangle serializable as x, y, width and height elements. It does this by hiding the
 * base's four members with public properties that carry XmlElement names and forward to the base.
 */
using garvito.ngp.Common;
using System.Xml.Serialization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration
{
    public class ScreenPositionConfig : ReadOnlyRectangleF
    {
        /// <summary>
        /// XmlSerializer requires a parameterless constructor. This one starts the rectangle at all
        /// zeros.
        /// </summary>
        public ScreenPositionConfig() : this(0, 0, 0, 0)
        {
        }

        public ScreenPositionConfig(float x, float y, float width, float height)
            : base(x, y, width, height)
        {
        }

        /// <summary>
        /// Declared with new, so it hides the base member rather than overriding it. Code that
        /// holds a ReadOnlyRectangleF reference reaches the base member directly instead.
        /// </summary>
        [XmlElement("x")]
        public new float X
        {
            get
            {
                return base.X;
            }
            set
            {
                base.X = value;
            }
        }

        [XmlElement("y")]
        public new float Y
        {
            get
            {
                return base.Y;
            }
            set
            {
                base.Y = value;
            }
        }

        [XmlElement("width")]
        public new float Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
            }
        }

        [XmlElement("height")]
        public new float Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = value;
            }
        }
    }
}
