/*
 * XML-serializable settings for text overlays and text event sources. TextFormatConfig describes
 * how text is drawn, and FormatLinkConfig attaches such a format to a source and id.
 * TextEventSourceConfig_base holds the serialized public fields next to PascalCase wrappers marked
 * XmlIgnore, so each value is written once, under its element name. The v5 class converts to
 * TextEventSourceConfigLatest by copying the shared fields and filling the newer ones with fixed
 * values.
 */
using System;
using garvito.ngp.Common.Config;
using garvito.ngp.Common.Logging;
using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
using System.Xml.Serialization;
using System.Drawing;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration
{
    public class TextFormatConfig
    {
        [XmlElement("position")]
        public ScreenPositionConfig Position
        {
            get { return _position; }
            set { _position = value; }
        }

        [XmlElement("opacity")]
        public float Opacity 
        {
            get { return _opacity; }
            set { _opacity = value; }
        }

        [XmlElement("font")]
        public string Font
        {
            get { return _font; }
            set
            {
                // A null font is stored as an empty string, so Font never reads as null.
                if (value == null)
                {
                    _font = String.Empty;
                }
                else
                {
                    _font = value;
                }
            }
        }
        [XmlElement("fontSize")]
        public float FontSize 
        {
            get { return _fontSize; }
            set { _fontSize = value; }
        }
        [XmlElement("color")]
        public int Color
        {
            get { return _color; }
            set { _color = value; }
        }
        [XmlElement("fontStyle")]
        public int FontStyle
        {
            get { return _fontStyle; }
            set { _fontStyle = value; }
        }
        [XmlElement("keyWords")]
        public BoostVector<KeyWordConfig> KeyWords
        {
            get { return _keyWords; }
            set { _keyWords = value; }
        }

        /// <summary>
        /// The position and keyword list exist from construction, so a new instance serializes
        /// without null members.
        /// </summary>
        private ScreenPositionConfig _position = new ScreenPositionConfig();
        private float _opacity;
        private BoostVector<KeyWordConfig> _keyWords = new BoostVector<KeyWordConfig>();
        private string _font = String.Empty;
        private int _color;
        private int _fontStyle;
        private float _fontSize;

    }
   
    public class FormatLinkConfig
    {
        [XmlElement("source")]
        public string Source 
        {
            get { return _source; }
            set { _source = value; }
        }
        [XmlElement("id")]
        public string Id 
        {
            get { return _id; }
            set { _id = value; }
        }
        [XmlElement("format")]
        public TextFormatConfig Format 
        {
            get { return _format; }
            set { _format = value; }
        }

        /// <summary>
        /// A new link always has a format; Source and Id stay null until set.
        /// </summary>
        private TextFormatConfig _format = new TextFormatConfig();
        private string _source;
        private string _id;

    }

    public class TextEventSourceConfig_base 
    {
        /// <summary>
        /// XmlSerializer writes public fields and public properties alike. Each wrapper below is
        /// marked XmlIgnore, otherwise Id and id would both be written as an id element.
        /// </summary>
        [XmlElement("displayId")]
        public uint displayId;

        [XmlElement("id")]
        public int id;

        [XmlIgnore]
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Serialized as an integer. Enabled reads any nonzero value as true and writes true as 1,
        /// so an enabled of 2 reads true and is stored back as 1.
        /// </summary>
        [XmlElement("enabled")]
        public Int32 enabled;

        [XmlIgnore]
        public bool Enabled
        {
            get { return enabled != 0; }
            set { enabled = value ? 1 : 0; }
        }

        [XmlElement("links")]
        public BoostVector<FormatLinkConfig> Links
        {
            get { return _links; }
            set { _links = value; }
        }
        private BoostVector<FormatLinkConfig> _links = new BoostVector<FormatLinkConfig>();

   

        [XmlElement("fontSize")]
        public float fontSize;

        [XmlIgnore]
        public float FontSize
        {
            get { return fontSize; }
            set { fontSize = value; }
        }
        [XmlElement("color")]
        public Int32 color;

        [XmlIgnore]
        public int Color
        {
            get { return color; }
            set { color = value; }
        }


        [XmlElement("fontStyle")]
        public Int32 fontStyle;

        [XmlIgnore]
        public int FontStyle
        {
            get { return fontStyle; }
            set { fontStyle = value; }
        }
        
   

        /// <summary>
        /// Starts as an empty string; the Font wrapper below also maps null to empty.
        /// </summary>
        [XmlElement("font")]
        public string font = String.Empty;

        [XmlIgnore]
        public string Font
        {
            get { return font; }
            set
            {
                if (value == null)
                {
                    font = String.Empty;
                }
                else
                {
                    font = value;
                }
            }
        }

        [XmlElement("sampleDuration")]
        public Int32 sampleDuration;

        [XmlElement("sampleOffset")]        
        public Int32 sampleOffset;

        /// <summary>
        /// Both parameter lists exist from construction, so they are never null on a new instance.
        /// </summary>
        [XmlElement("publicParams")]
        public BoostVector<DetectorParams> publicParams = new BoostVector<DetectorParams>();

        [XmlElement("privateParams")]
        public BoostVector<DetectorParams> privateParams = new BoostVector<DetectorParams>();
    }


    public class TextEventSourceConfig_v5: TextEventSourceConfig_base
    {
        public TextEventSourceConfigLatest ToLatest()
        {
            // Going through the wrappers normalizes values: an enabled of 5 becomes 1, and a null
            // font becomes empty. metaParams is not copied, so the result keeps its own new empty
            // list.
            var latest = new TextEventSourceConfigLatest
            {
                Links = Links,
                Color = Color,
                displayId = displayId,
                Enabled = Enabled,
                Font = Font,
                FontSize = FontSize,
                FontStyle = FontStyle,
                Id = Id,
                privateParams = privateParams,
                publicParams = publicParams,
                sampleDuration = sampleDuration,
                sampleOffset = sampleOffset,
                EraseAfterEnd = false,
                ColorBackground = System.Drawing.Color.Black.ToArgb()
            };
            return latest;
        }
    }

    public class TextEventSourceConfigLatest : TextEventSourceConfig_base
    {
        /// <summary>
        /// Stored as an integer for serialization; EraseAfterEnd treats any nonzero value as true
        /// and writes true as 1.
        /// </summary>
        [XmlElement("eraseAfterEnd")]
        public int eraseAfterEnd;

        [XmlIgnore]
        public bool EraseAfterEnd
        {
            get { return eraseAfterEnd != 0; }
            set { eraseAfterEnd = value ? 1 : 0; }
        }

        [XmlElement("colorBackground")]
        public int colorBackground;

        [XmlIgnore]
        public int ColorBackground
        {
            get { return colorBackground; }
            set { colorBackground = value; }
        }

        /// <summary>
        /// Present only in the latest format; ToLatest leaves it empty.
        /// </summary>
        [XmlElement("metaParams")]
        public BoostVector<DetectorParams> metaParams = new BoostVector<DetectorParams>();

    }

}
