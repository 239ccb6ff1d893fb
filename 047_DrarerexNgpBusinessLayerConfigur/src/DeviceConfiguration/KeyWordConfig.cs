/*
 * XML record for one keyword entry. It has case-sensitivity, full-string and background-colour
 * flags, plus foreground and background colour values. Text and the two colours are serialized
 * through properties over private fields. The flags are int fields with bool wrappers marked
 * XmlIgnore.
 */
using System.Xml.Serialization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration
{
    public class KeyWordConfig
    {
        /// <summary>
        /// Parameterless constructor for XmlSerializer. Every numeric field starts at 0, and Text
        /// starts as null.
        /// </summary>
        public KeyWordConfig()
        {
        }

        private string _text;

        [XmlElement("text")]
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        [XmlElement("isCaseSensitive")]
        public int isCaseSensitive;
        
        [XmlIgnore]
        public bool IsCaseSensitive
        {
            get { return isCaseSensitive != 0; }
            set { isCaseSensitive = (value ? 1 : 0); }
        }

        [XmlElement("isForFullString")]
        public int isForFullString;
        
        [XmlIgnore]
        public bool IsForFullString
        {
            get { return isForFullString != 0; }
            set { isForFullString = (value ? 1 : 0); }
        }

        private int _color;

        /// <summary>
        /// Kept as a raw int with no conversion in this class, so the colour encoding is left to
        /// callers.
        /// </summary>
        [XmlElement("color")]
        public int Color
        {
            get { return _color; }
            set { _color = value; }
        }

        [XmlElement("colorBackgroundEnabled")]
        public int colorBackgroundEnabled;

        [XmlIgnore]
        public bool ColorBackgroundEnabled
        {
            get { return colorBackgroundEnabled != 0; }
            set { colorBackgroundEnabled = (value ? 1 : 0); }
        }

        private int _colorBackground;
        [XmlElement("colorBackground")]
        public int ColorBackground
        {
            get { return _colorBackground; }
            set { _colorBackground = value; }
        }
    }
}
