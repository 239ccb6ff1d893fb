/*
 * Describes an embedded detector for XML: a name, an enabled flag, ordered vectors of private,
 * public and meta parameters, and visual elements. The name and enabled flag follow the same rules
 * as the detector service settings: an empty name is stored as "-", and only a stored 1 counts as
 * enabled. The PrivateParams, Params and VisualElements properties are XmlIgnore'd views over the
 * Data arrays of the serialized vectors, so each list is written once.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using garvito.ngp.Common.Config;

namespace Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration
{
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class EmbeddedDetectorConfig
  {
    private string _name;

    [XmlElement("name", Order = 0)]
    public string Name
    {
      get { return _name == "-" ? "" : _name; }
      set { _name = value == "" ? "-" : value; }
    }

    [XmlElement("enabled", Order = 1)]
    public int _enabled = 1;

    [XmlIgnore]
    public bool Enabled
    {
      get { return _enabled == 1; }
      set { _enabled = value ? 1 : 0; }
    }

    [XmlElement("private_params", Order = 2)]
    public BoostVector<DetectorParams> private_params = new BoostVector<DetectorParams>();

    [XmlIgnore]
    public DetectorParams[] PrivateParams
    {
      get { return private_params.Data; }
      set { private_params.Data = value; }
    }

    [XmlElement("public_params", Order = 3)]
    public BoostVector<DetectorParams> public_params = new BoostVector<DetectorParams>();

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
    /// Has no property view, so callers work with the vector directly.
    /// </summary>
    [XmlElement("metaParams", Order = 4)]
    public BoostVector<DetectorParams> metaParams = new BoostVector<DetectorParams>();

    [XmlElement("visual_elements", Order = 5)]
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
}
