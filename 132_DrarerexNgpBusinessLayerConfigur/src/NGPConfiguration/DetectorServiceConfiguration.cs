/*
 * Defines the XML shape of a detector service configuration in three forms: base, v14 and latest.
 * Each wrapper holds one settings object under a "detector" element. The settings classes share
 * the base class's ordered elements, and the latest form adds an additional_source element.
 * Upgrading goes through DetectorServiceConfiguration_v14.ToLatest, which converts the settings
 * and wraps them in a new latest wrapper; the latest form stamps version "15" on both the wrapper
 * and its settings. DetectorParams holds one named, typed parameter whose type and value are kept
 * as strings for XML, converted through its Type and Value properties, with "-" marking an unset
 * field.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using garvito.ngp.Common.Config;

namespace Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration
{
  /// <summary>
  /// Unlike the latest wrapper, neither constructor here assigns the inherited version member.
  /// </summary>
  public class DetectorServiceConfiguration_base : BoostConfig
  {
    [XmlElement("detector")]
    public DetectorServiceConfigSettings_base DetectorBaseCfg = new DetectorServiceConfigSettings_base();

    public DetectorServiceConfiguration_base()
    {

    }

    /// <summary>
    /// Uses the given settings object as is, replacing the default instance created by the field
    /// initializer.
    /// </summary>
    public DetectorServiceConfiguration_base(DetectorServiceConfigSettings_base settingsBaseCfg)
    {
      DetectorBaseCfg = settingsBaseCfg;
    }
  }

  public class DetectorServiceConfiguration_v14 : BoostConfig
  {
    [XmlElement("detector")]
    public DetectorServiceConfigSettings_v14 DetectorBaseCfg = new DetectorServiceConfigSettings_v14();

    public DetectorServiceConfiguration_v14()
    {

    }

    /// <summary>
    /// Uses the given settings object as is, replacing the default instance created by the field
    /// initializer.
    /// </summary>
    public DetectorServiceConfiguration_v14(DetectorServiceConfigSettings_v14 settingsBaseCfg)
    {
      DetectorBaseCfg = settingsBaseCfg;
    }

    /// <summary>
    /// Builds a new latest wrapper around the converted settings, so the result carries version
    /// "15" from the latest constructor; this wrapper itself is not modified.
    /// </summary>
    public DetectorServiceConfigurationLatest ToLatest()
    {
      return new DetectorServiceConfigurationLatest(DetectorBaseCfg.ToLatest());
    }
  }

  public class DetectorServiceConfigurationLatest : BoostConfig
  {
    /// <summary>
    /// Written by both latest constructors into the inherited version member, and also the default
    /// of the settings' version attribute, so wrapper and settings carry the same value.
    /// </summary>
    public const string VERSION = "15";

    public DetectorServiceConfigurationLatest()
    {
      // The parameterless constructor stamps the version too, so even a freshly created
      // configuration is marked as the latest.
      version = VERSION;
    }

    [XmlElement("detector")]
    public DetectorServiceConfigSettingsLatest DetectorBaseCfg = new DetectorServiceConfigSettingsLatest();

    public DetectorServiceConfigurationLatest(DetectorServiceConfigSettingsLatest settingsBaseCfg)
    {
      version = VERSION;
      DetectorBaseCfg = settingsBaseCfg;
    }
  }

  /// <summary>
  /// Shared element layout for every settings version. Order values 0 to 12 fix the element
  /// sequence, and the latest subclass continues at 13.
  /// </summary>
  public class DetectorServiceConfigSettings_base
  {

    private string _source;

    [XmlElement("source", Order = 0)]
    public string Source
    {
      get
      {
        return _source;
      }
      set
      {
        _source = value;
      }
    }

    private string _mediaOrigin;

    [XmlElement("source_origin", Order = 1)]
    public string MediaOrigin
    {
      get
      {
        return _mediaOrigin;
      }
      set
      {
        _mediaOrigin = value;
      }
    }

    private string _eventChannel;

    [XmlElement("event_channel", Order = 2)]
    public string EventChannel
    {
      get
      {
        return _eventChannel;
      }
      set
      {
        _eventChannel = value;
      }
    }

    /// <summary>
    /// Period is carried over by ToLatest.
    /// </summary>
    private int _period = 0;

    [XmlElement("period", Order = 3)]
    public int Period
    {
      get
      {
        return _period;
      }
      set
      {
        _period = value;
      }
    }

    /// <summary>
    /// Serialized as an integer. KeyframesOnly treats any non-zero value as true, so a stored 2
    /// reads as true and is rewritten as 1 when set through the property.
    /// </summary>
    [XmlElement("only_keyframes", Order = 4)]
    public int _keyFramesOnly = 0;

    [XmlIgnore]
    public bool KeyframesOnly
    {
      get { return _keyFramesOnly != 0; }
      set { _keyFramesOnly = value ? 1 : 0; }
    }

    private string _name;

    /// <summary>
    /// An empty name is kept as "-" in the field and read back as "". A name never assigned stays
    /// null and is returned as null.
    /// </summary>
    [XmlElement("name", Order = 5)]
    public string Name
    {
      get { return _name == "-" ? "" : _name; }
      set { _name = value == "" ? "-" : value; }
    }

    /// <summary>
    /// Unlike only_keyframes, Enabled is true only for exactly 1, so a stored 2 or -1 reads as
    /// false. The default of 1 means enabled.
    /// </summary>
    [XmlElement("enabled", Order = 6)]
    public int _enabled = 1;

    [XmlIgnore]
    public bool Enabled
    {
      get { return _enabled == 1; }
      set { _enabled = value ? 1 : 0; }
    }

    private string _module;

    [XmlElement("module", Order = 7)]
    public string Module
    {
      get
      {
        return _module;
      }
      set
      {
        _module = value;
      }
    }

    private string _version;

    [XmlElement("version", Order = 8)]
    public string Version
    {
      get
      {
        return _version;
      }
      set
      {
        _version = value;
      }
    }

    private string _mediaType;

    [XmlElement("input", Order = 9)]
    public string MediaType
    {
      get
      {
        return _mediaType;
      }
      set
      {
        _mediaType = value;
      }
    }

    /// <summary>
    /// The XmlIgnore'd PrivateParams property reads and writes this vector's Data array, so the
    /// list is written to XML only once, through this element.
    /// </summary>
    [XmlElement("private_params", Order = 10)]
    public BoostVector<DetectorParams> private_params = new BoostVector<DetectorParams>();

    [XmlIgnore]
    public DetectorParams[] PrivateParams
    {
      get { return private_params.Data; }
      set { private_params.Data = value; }
    }

    [XmlElement("public_params", Order = 11)]
    public BoostVector<DetectorParams> public_params = new BoostVector<DetectorParams>();

    /// <summary>
    /// Edited in a property grid with ArrayEditor; SpecialArrayConverter makes the collapsed text
    /// "&lt;...&gt;".
    /// </summary>
    [XmlIgnore]
    [Editor(typeof(System.ComponentModel.Design.ArrayEditor),
      typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(SpecialArrayConverter))]
    public DetectorParams[] Params
    {
      get
      {
        return public_params.Data;
      }
      set
      {
        public_params.Data = value;
      }
    }

    /// <summary>
    /// Backs the XmlIgnore'd VisualElements property, which reads and writes this vector's Data
    /// array.
    /// </summary>
    [XmlElement("visual_elements", Order = 12)]
    public BoostVector<VisualElementConfig> visual_elements = new BoostVector<VisualElementConfig>();

    [XmlIgnore]
    [Editor(typeof(System.ComponentModel.Design.ArrayEditor),
      typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(SpecialArrayConverter))]
    public VisualElementConfig[] VisualElements
    {
      get
      {
        return visual_elements.Data;
      }
      set
      {
        visual_elements.Data = value;
      }
    }
  }

  public class DetectorServiceConfigSettings_v14 : DetectorServiceConfigSettings_base
  {
    /// <summary>
    /// Copies every field and sets AdditionalSource to "-"; the parameter and visual
    /// element arrays are assigned, not cloned.
    /// </summary>
    public DetectorServiceConfigSettingsLatest ToLatest()
    {
      DetectorServiceConfigSettingsLatest settingsLatest = new DetectorServiceConfigSettingsLatest();
      settingsLatest.Source = Source;
      settingsLatest.MediaOrigin = MediaOrigin;
      settingsLatest.EventChannel = EventChannel;
      settingsLatest.Period = Period;
      settingsLatest.KeyframesOnly = KeyframesOnly;
      settingsLatest.Name = Name;
      settingsLatest.Enabled = Enabled;
      settingsLatest.Module = Module;
      settingsLatest.Version = Version;
      settingsLatest.MediaType = MediaType;
      settingsLatest.PrivateParams = PrivateParams;
      settingsLatest.Params = Params;
      settingsLatest.VisualElements = VisualElements;
      settingsLatest.AdditionalSource = "-";
      return settingsLatest;
    }
  }

  public class DetectorServiceConfigSettingsLatest : DetectorServiceConfigSettings_base
  {
    /// <summary>
    /// Written as a version attribute on the detector element and defaults to "15" from
    /// DetectorServiceConfigurationLatest.VERSION.
    /// </summary>
    [XmlAttribute("version")]
    public string configVersion = DetectorServiceConfigurationLatest.VERSION;

    private string _additionalSource;

    /// <summary>
    /// Order 13 places this element after all the base elements. A settings object created directly
    /// leaves it null.
    /// </summary>
    [XmlElement("additional_source", Order = 13)]
    public string AdditionalSource
    {
      get
      {
        return _additionalSource;
      }
      set
      {
        _additionalSource = value;
      }
    }
  }

  /// <summary>
  /// ExpandableObjectConverter lets a property grid expand an element into its members. Its
  /// collapsed text comes from ToString, which delegates to Value.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class VisualElementConfig
  {
    /// <summary>
    /// Both string fields start as empty strings rather than null, so by default they serialize as
    /// empty elements.
    /// </summary>
    private string _orderNum = string.Empty;

    [XmlElement("displayId")]
    public string OrderNum
    {
      get { return _orderNum; }
      set { _orderNum = value; }
    }

    private string _uid = string.Empty;

    [XmlElement("uid")]
    public string Uid
    {
      get { return _uid; }
      set { _uid = value; }
    }

    private BoostVector<DetectorParams> _properties = new BoostVector<DetectorParams>();

    [XmlElement("properties")]
    public BoostVector<DetectorParams> Properties
    {
      get { return _properties; }
      set { _properties = value; }
    }

    private DetectorParams _value = new DetectorParams();

    [XmlElement("value")]
    public DetectorParams Value
    {
      get { return _value; }
      set { _value = value; }
    }

    /// <summary>
    /// Delegates to the value parameter, giving for example "[INT] level = 3", or "not set" while
    /// any of its fields is still "-".
    /// </summary>
    public override string ToString()
    {
      return _value.ToString();
    }
  }

  /// <summary>
  /// Name and type of an event. The Type property reads and writes the public _type field, so both
  /// always hold the same value.
  /// </summary>
  public class EventConfig
  {
    private string _name;

    public string _type;
    public string LocalizedName;

    [XmlElement("name")]
    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    [XmlElement("type")]
    public string Type
    {
      get { return _type; }
      set { _type = value; }
    }
  }

  /// <summary>
  /// One configuration parameter stored as three strings (name, type, value), where "-" in any
  /// field means unset. Type and Value translate between those strings and typed views.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class DetectorParams
  {
    private string _name = "-";

    [XmlElement(ElementName = "name", Order = 0)]
    public string Name
    {
      get { return _name == "-" ? "" : _name; }
      set { _name = value == "" ? "-" : value; }
    }

    /// <summary>
    /// Holds the XML spelling, such as "int" or "string[]". The default "-" reads back as STRING
    /// through ConvertToEnum.
    /// </summary>
    [XmlElement(ElementName = "type", Order = 1)]
    public string _type = "-";

    [XmlElement(ElementName = "value", Order = 2)]
    public string _value = "-";

    /// <summary>
    /// The setter writes a fixed spelling for each enum member, and any value outside the enum
    /// becomes "string". The getter parses the string again on every call.
    /// </summary>
    [XmlIgnore]
    public typeEnum Type
    {
      get { return ConvertToEnum(_type); }
      set
      {
        switch (value)
        {
          case typeEnum.BOOL:
            _type = "bool";
            break;
          case typeEnum.INT:
            _type = "int";
            break;
          case typeEnum.DOUBLE:
            _type = "double";
            break;
          case typeEnum.STRING:
            _type = "string";
            break;
          case typeEnum.POLYLINE:
            _type = "polyline";
            break;
          case typeEnum.IMAGEMASK:
            _type = "imagemask";
            break;
          case typeEnum.RECTANGLE:
            _type = "rectangle";
            break;
          case typeEnum.STRING_ARRAY:
            _type = "string[]";
            break;
          case typeEnum.RELATEDZONES_POLYLINES:
            _type = "relatedzones";
            break;
          default:
            _type = "string";
            break;
        }
      }
    }

    [XmlIgnore]
    public string Value
    {
      // An unset value reads as "", or as "[]" for STRING_ARRAY. For BOOL, any stored text other
      // than "0" reads as "True": "1" gives "True" and "0" gives "False".
      get
      {
        if (_value == "-")
        {
          return emptyValue;
        }

        if (Type == typeEnum.BOOL)
        {
          return (_value != "0").ToString();
        }

        return _value;
      }
      // For a BOOL parameter, "true" or "FALSE" in any letter case is stored as "1" or "0"; any
      // other text is stored as given. An empty string or "[]" is stored as "-", which the getter
      // turns back into the empty form, so Type must be set before Value.
      set
      {
        if (Type == typeEnum.BOOL && value != null &&
            (string.Equals(value, bool.TrueString, StringComparison.OrdinalIgnoreCase) ||
             string.Equals(value, bool.FalseString, StringComparison.OrdinalIgnoreCase)))
        {
          value = string.Equals(value, bool.TrueString, StringComparison.OrdinalIgnoreCase) ? "1" : "0";
        }
        _value = (value == string.Empty || value == "[]") ? "-" : value;
      }
    }


    private string emptyValue
    {
      get
      {
        if (!isArray)
          return "";

        return "[]";
      }
    }

    private bool isArray
    {
      get
      {
        return Type == typeEnum.STRING_ARRAY;
      }
    }

    /// <summary>
    /// Set only by the four-argument constructor and not written to XML.
    /// </summary>
    [XmlIgnore]
    public bool IsGeneric { get; private set; }

    [XmlIgnore]
    public bool isReadOnly { get; set; }

    /// <summary>
    /// Each member matches the spelling written by the Type setter, for example STRING_ARRAY as
    /// "string[]" and RELATEDZONES_POLYLINES as "relatedzones".
    /// </summary>
    public enum typeEnum
    {
      BOOL,
      INT,
      DOUBLE,
      STRING,
      POLYLINE,
      IMAGEMASK,
      RECTANGLE,
      STRING_ARRAY,
      RELATEDZONES_POLYLINES
    }

    /// <summary>
    /// Leaves the name, type and value as "-", so ToString reports "not set".
    /// </summary>
    public DetectorParams()
    {
    }

    /// <summary>
    /// Name and Type are assigned first because the Value setter and isArray read Type. BOOL
    /// expects a boxed bool and stores "1" or "0". DOUBLE expects a boxed double and uses the
    /// invariant "E" format, so 1.5 becomes "1.500000E+000". STRING_ARRAY is serialized to JSON, so
    /// new[] {"a","b"} becomes ["a","b"]; an empty array becomes "[]", which is stored as "-".
    /// Other types use ToString, and null ends up as "-". A boxed value of the wrong type makes the
    /// cast throw InvalidCastException.
    /// </summary>
    public DetectorParams(string _name, typeEnum _type, object value, bool isGeneric = false)
    {
      Name = _name;
      Type = _type;
      IsGeneric = isGeneric;
      if (Type == typeEnum.BOOL)
      {
        Value = (bool)value ? "1" : "0";
      }
      else if (Type == typeEnum.DOUBLE)
      {
        Value = ((double)value).ToString("E", System.Globalization.NumberFormatInfo.InvariantInfo);
      }
      else if (isArray)
      {
        Value = new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(value);
      }
      else
      {
        Value = value != null ? value.ToString() : string.Empty;
      }
    }

    /// <summary>
    /// Only bool, int, double, string and string[] are recognised; every other type, such as float
    /// or long, maps to STRING.
    /// </summary>
    public static typeEnum ConvertToEnum(System.Type t)
    {
      if (t == typeof(bool))
      {
        return typeEnum.BOOL;
      }
      if (t == typeof(int))
      {
        return typeEnum.INT;
      }
      if (t == typeof(double))
      {
        return typeEnum.DOUBLE;
      }
      if (t == typeof(string))
      {
        return typeEnum.STRING;
      }
      if (t == typeof(string[]))
      {
        return typeEnum.STRING_ARRAY;
      }

      return typeEnum.STRING;
    }

    /// <summary>
    /// "bool", "int", "double" and "string" match case-sensitively, while the remaining spellings
    /// are compared lower-cased. So "String[]" is accepted, but "Bool" falls through to STRING.
    /// </summary>
    public static typeEnum ConvertToEnum(string t)
    {
      if (t == "bool")
      {
        return typeEnum.BOOL;
      }
      if (t == "int")
      {
        return typeEnum.INT;
      }
      if (t == "double")
      {
        return typeEnum.DOUBLE;
      }
      if (t == "string")
      {
        return typeEnum.STRING;
      }
      // This is a substring test, so "polyline", "polylines" and any other substring of
      // "polylines" map to POLYLINE.
      if ("polylines".Contains(t.ToLowerInvariant())) //polyline & polylines
      {
        return typeEnum.POLYLINE;
      }
      if (t.ToLowerInvariant() == "mask")
      {
        return typeEnum.IMAGEMASK;
      }
      if ("rectangles".Contains(t.ToLowerInvariant())) //rectangle & rectangles
      {
        return typeEnum.RECTANGLE;
      }
      if (t.ToLowerInvariant() == "string[]")
      {
        return typeEnum.STRING_ARRAY;
      }
      if ("relatedzones" == t.ToLowerInvariant())
      {
        return typeEnum.RELATEDZONES_POLYLINES;
      }

      return typeEnum.STRING;
    }

    /// <summary>
    /// Uses the raw stored value, so a BOOL parameter shows "1" rather than "True", as in "[BOOL]
    /// enabled = 1".
    /// </summary>
    public override string ToString()
    {
      if (_name == "-" || _value == "-" || _type == "-")
      {
        return "not set";
      }
      else
      {
        return "[" + Type + "] " + _name + " = " + _value;
      }
    }

  }

  /// <summary>
  /// ConvertTo ignores the value and the destination type and always returns "&lt;...&gt;", so
  /// array properties carrying this converter show that placeholder.
  /// </summary>
  class SpecialArrayConverter : ArrayConverter
  {
    public override object ConvertTo(
      ITypeDescriptorContext context,
      System.Globalization.CultureInfo culture,
      object value, Type destType)
    {
      return "<...>";
    }
  }
}
