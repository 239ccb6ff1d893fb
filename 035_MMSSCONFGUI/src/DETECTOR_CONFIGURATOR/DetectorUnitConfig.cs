/*
 * Defines the XML-serialized settings of a detector unit, its visual elements and its typed, named
 * parameters, plus helpers for editing them in a property grid. The public fields carry the
 * XmlElement names and are what the serializer reads and writes. The XmlIgnore properties wrap
 * those fields for editing. Empty text is stored as the sentinel "-" and read back as "", and
 * booleans are kept as "1"/"0" or 1/0. A parameter's type is stored as a lowercase string and
 * mapped to typeEnum by ConvertToEnum.
 */
using System;
using System.Collections.Generic;
using garvito.ngp.Common.Config;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Globalization;

namespace DETECTOR_CONFIGURATOR {
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class DetectorUnitConfig {
        [XmlElement("id")]
        public short id = 0;

        [XmlElement("name")]
        public string name = "-";

        [XmlElement("enabled")]
        public int enabled = 1;

        [XmlElement("private_params")]
        public BoostVector<DetectorParams> private_params = new BoostVector<DetectorParams>();

        [XmlElement("public_params")]
        public BoostVector<DetectorParams> public_params = new BoostVector<DetectorParams>();
        
        [XmlElement("visual_elements")]
        public BoostVector<VisualElementConfig> visual_elements = new BoostVector<VisualElementConfig>();

        /// <summary>
        /// Maps the "-" sentinel both ways, so a unit saved without a name reads back as "" and an
        /// empty name is written as "-".
        /// </summary>
        [XmlIgnore]
        public string Name { get { return name == "-" ? "" : name; } set { name = value == "" ? "-" : value; } }

	    /// <summary>
	    /// Only a stored 1 reads as true; any other number, such as 2, reads false, and writing
	    /// stores 1 or 0.
	    /// </summary>
	    [XmlIgnore]
        public bool Enabled { get { return enabled == 1; } set { enabled = value ? 1 : 0; } }

        [XmlIgnore]
        public List<string> removedVisualElements = new List<string>();

        [XmlIgnore]
	    public short ID { 
            get { return id; } 
            set { 
                id = value; 
            } 
        }
        
        /// <summary>
        /// These are grid-facing views of the serialized vectors. XmlIgnore keeps them out of the
        /// XML, so each array is written once, through its BoostVector field.
        /// </summary>
        [XmlIgnore]
        [TypeConverter(typeof(SpecialArrayConverter))]
        [Editor(typeof(ArrayEditor), typeof(UITypeEditor))]
        public DetectorParams[] Params {
            get { return public_params.Data; }
            set { public_params.Data = value; }
        }

        [XmlIgnore]
        [Editor(typeof(ArrayEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(SpecialArrayConverter))]
        public VisualElementConfig[] VisualElements {
            get { return visual_elements.Data; }
            set { visual_elements.Data = value; }
        }
        
        [XmlIgnore]
        public DetectorParams[] PrivateParams {
            get { return private_params.Data; }
            set { private_params.Data = value; }
        }

        /// <summary>
        /// With the sentinel name and id 3 this yields " [3]", because Name turns "-" into "".
        /// </summary>
        public override string ToString() {
            return Name + " [" + id.ToString() + "]";
        }
    }
    
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class VisualElementConfig
    {
        [XmlElement("uid")]
        public string uid = "-";
        
        [XmlElement("properties")]
        public BoostVector<DetectorParams> properties = new BoostVector<DetectorParams>();

        [XmlIgnore]
        public DetectorParams Value
        {
            get { return value; }
            set { this.value = value; }
        }

        [XmlElement("value")]
        public DetectorParams value = new DetectorParams();

        /// <summary>
        /// Unlike the other Name setters, this one also turns null into "-".
        /// </summary>
        [XmlIgnore]
        public string Uid { get { return ("-" == uid) ? string.Empty : uid; } set { uid = (string.IsNullOrEmpty(value)) ? "-" : value; } }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class DetectorParams {
        [XmlElement("name")]
        public string name = "-";
        [XmlElement("type")]
        public string type = "-";
        [XmlElement("value")]
        public string value = "-";

        public DetectorParams() { }
        /// <summary>
        /// When _type is BOOL, value must be a bool or the cast throws; true stores "1" and false
        /// stores "0". Other types store value.ToString(), and a null value ends up as "-" through
        /// the Value setter.
        /// </summary>
        public DetectorParams(string _name, typeEnum _type, object value) {
            Name = _name;
            Type = _type;
            if (Type == typeEnum.BOOL) Value = ((bool)value) ? "1" : "0";
            else Value = value != null ? value.ToString() : string.Empty;
        }

        public enum typeEnum {
            BOOL = 0, INT = 1, DOUBLE = 2, STRING = 3, POLYLINE = 4, IMAGEMASK = 5, RECTANGLE = 6
        }

        [XmlIgnore]
        public string Name { get { return name == "-" ? "" : name; } set { name = value == "" ? "-" : value; } }
        [XmlIgnore]
        public typeEnum Type {
            get {
                return ConvertToEnum(type);
            }
            // An enum value outside the declared members, such as a cast 9, falls back to
            // "string".
            set {
                switch (value) {
                    case typeEnum.BOOL: type = "bool"; break;
                    case typeEnum.INT: type = "int"; break;
                    case typeEnum.DOUBLE: type = "double"; break;
                    case typeEnum.STRING: type = "string"; break;
                    case typeEnum.POLYLINE: type = "polyline"; break;
                    case typeEnum.IMAGEMASK: type = "imagemask"; break;
                    case typeEnum.RECTANGLE: type = "rectangle"; break;
                    default: type = "string"; break;
                }
            }
        }

        /// <summary>
        /// Only bool, int, double and string have their own members; any other type, for example
        /// float, maps to STRING.
        /// </summary>
        public static typeEnum ConvertToEnum(Type t) {
            if (t == typeof(bool)) return typeEnum.BOOL;
            if (t == typeof(int)) return typeEnum.INT;
            if (t == typeof(double)) return typeEnum.DOUBLE;
            if (t == typeof(string)) return typeEnum.STRING;
            return typeEnum.STRING;
        }

        /// <summary>
        /// Reading accepts "polylines", "mask" and "rectangles" in any case, as well as "polyline",
        /// "imagemask" and "rectangle" that the Type setter writes. A null t throws at
        /// ToLowerInvariant unless an earlier test matches.
        /// </summary>
        public static typeEnum ConvertToEnum(string t) {
            // The first four tests are case-sensitive and skip the lowering below. So "Bool"
            // lowers to "bool", matches none of the later tests and returns STRING.
            if (t == "bool") return typeEnum.BOOL;
            if (t == "int") return typeEnum.INT;
            if (t == "double") return typeEnum.DOUBLE;
            if ( t == "string") return typeEnum.STRING;
            var lower = t.ToLowerInvariant();
            if ( lower == "polylines" || lower == "polyline") return typeEnum.POLYLINE;
            if ( lower == "mask" || lower == "imagemask") return typeEnum.IMAGEMASK;
            if ( lower == "rectangles" || lower == "rectangle") return typeEnum.RECTANGLE;
            return DetectorParams.typeEnum.STRING;
        }
        [XmlIgnore]
        public string Value { 
            // For BOOL, only "0" reads as false; any other stored text, including "1", returns
            // true.ToString(), which is "True".
            get {
                if (value == "-") return "";
                if (Type == typeEnum.BOOL) return (value == "0") ? false.ToString() : true.ToString();
                return value; 
            }
            set {
                this.value = value == "" ? "-" : value;
            }
        }

        /// <summary>
        /// This uses the raw fields, so a BOOL parameter named "on" prints "[BOOL] on = 1", not
        /// True. Any "-" field gives "not set", which is also what VisualElementConfig shows.
        /// </summary>
        public override string ToString()
        {
            if (name == "-" || value == "-" || type == "-") return "not set";
            return "[" + Type.ToString() + "] " + name + " = " + value;
        }
    }

    /// <summary>
    /// File picker for DLL paths; turning CheckFileExists off lets the dialog accept a name that
    /// does not exist yet.
    /// </summary>
    class DllFileEditor : FileNameEditor {
        protected override void InitializeDialog(OpenFileDialog ofd) {
            ofd.CheckFileExists = false;
            ofd.Filter = "Dll files (*.dll)|*.dll|All files (*.*)|*.*";
        }
    }

    /// <summary>
    /// Returns "&lt;...&gt;" for every value and destination type, so an array's grid row shows
    /// that placeholder instead of a summary.
    /// </summary>
    class SpecialArrayConverter : ArrayConverter {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType) {
            return "<...>";
        }
    }
}
