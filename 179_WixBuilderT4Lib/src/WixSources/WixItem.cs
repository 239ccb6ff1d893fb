/*
 * Base for WiX source items that build XML elements and splice in the extra nodes registered for
 * an element's id. Both protected overloads funnel into one builder. That builder orders the
 * content as attributes, then BeforeAutogen nodes, then the generated content, then AfterAutogen
 * nodes.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace WixBuilderT4Lib.WixSources
{
  public abstract class WixItem
  {
    protected readonly string IdPrefix;
    protected readonly WxsTagsAdditionalText WxsTagsAdditionalText;

    protected WixItem(string idPrefix, WxsTagsAdditionalText wxsTagsAdditionalText)
    {
      IdPrefix = idPrefix;
      WxsTagsAdditionalText = wxsTagsAdditionalText;
    }

    protected XElement MakeXElementWithAdditionalText(XName xName, string wxsId, WxsAttributes wxsAttributes,
      params object[] content)
      => MakeXElementWithAdditionalText(xName, wxsId, (IEnumerable<XAttribute>) wxsAttributes, content);

    protected XElement MakeXElementWithAdditionalText(XName xName, string wxsId, XAttribute xAttribute,
      params object[] content)
      => MakeXElementWithAdditionalText(xName, wxsId, new[] {xAttribute}, content);

    /// <summary>
    /// Needs a non-null WxsTagsAdditionalText, because both lookups go through it.
    /// </summary>
    private XElement MakeXElementWithAdditionalText(XName xName, string wxsId, IEnumerable<XAttribute> xAttribute,
      IEnumerable<object> content)
      => new XElement(xName,
        xAttribute, WxsTagsAdditionalText.GetForItem(wxsId, AdditionalTextLocation.BeforeAutogen), content,
        WxsTagsAdditionalText.GetForItem(wxsId, AdditionalTextLocation.AfterAutogen)
      );
  }
}
