/*
 * Builds the top-level Wix element with the util and fire extension prefixes declared, followed by
 * an empty line and then the given content. The default WiX namespace is not added as an
 * attribute. Instead it is applied at output time by renaming every element that has no namespace.
 */
using System.Xml.Linq;

namespace WixBuilderT4Lib.WixSources
{
  public class WxsDocument : WDocument
  {
    private static readonly XAttribute DefaultNamespace;
    private static readonly XAttribute[] ExtensionNamespaces;

    static WxsDocument()
    {
      DefaultNamespace = new XAttribute("xmlns", "http://schemas.microsoft.com/wix/2006/wi");
      ExtensionNamespaces = new[]
      {
        new XAttribute(XNamespace.Xmlns + "util", "http://schemas.microsoft.com/wix/UtilExtension"),
        new XAttribute(XNamespace.Xmlns + "fire", "http://schemas.microsoft.com/wix/FirewallExtension")
      };
    }

    public WxsDocument(params object[] content) : base(RootElementCreator(content))
    {
    }

    private static XElement RootElementCreator(params object[] content)
    {
      return new XElement("Wix",
        ExtensionNamespaces,
        XEmptyLine,
        content
      );
    }

    // See http://stackoverflow.com/questions/1147231/xml-linq-and-creating-default-namespace-without-prefixes
    public override string ToString()
    {
      // The renaming is done in place, so later calls find nothing left to change.
      UpdateDefaultNamespace(RootElement);
      return base.ToString();
    }

    private static void UpdateDefaultNamespace(XElement elem)
    {
      // Elements already in a namespace, such as util: ones, keep the namespace they have, and the
      // recursion still visits their children.
      if (string.IsNullOrEmpty(elem.Name.NamespaceName))
      {
        elem.Name = (XNamespace) DefaultNamespace.Value + elem.Name.LocalName;
      }

      foreach (var child in elem.Elements())
      {
        UpdateDefaultNamespace(child);
      }
    }
  }
}
