/*
 * Builds a WiX include document whose Include root holds one define per variable, with an empty
 * line before and after them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace WixBuilderT4Lib.WixSources
{
  public class WxiDocument : WDocument
  {
    public WxiDocument(IEnumerable<WixVariable> properties) : base(MakeRootElement(properties))
    {
    }

    private static XElement MakeRootElement(IEnumerable<WixVariable> properties)
    {
      return new XElement("Include",
        XEmptyLine,
        properties.Select(prop => prop.ToWxsDefine()),
        XEmptyLine
      );
    }
  }
}
