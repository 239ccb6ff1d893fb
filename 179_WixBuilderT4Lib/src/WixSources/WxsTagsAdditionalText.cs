using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace WixBuilderT4Lib.WixSources
{
  /// <summary>
  /// User-written XML put into the generated WiX sources, read from the wix-additional-*.xml files:
  ///   &lt;AdditionalText&gt;
  ///     &lt;Tag Id="COMP_bin.a_dll" Location="AfterAutogen"&gt;nodes put inside the element with that id&lt;/Tag&gt;
  ///     &lt;Root Id="Files.wxs" Location="BeforeAutogen"&gt;nodes put inside the Wix element of that document&lt;/Root&gt;
  ///   &lt;/AdditionalText&gt;
  /// Location is BeforeAutogen or AfterAutogen (before or after the generated content). Each Tag id must be
  /// marked by a generated item, else it is reported as orphaned.
  /// </summary>
  public class WxsTagsAdditionalText
  {
    private readonly Dictionary<string, List<AdditionalXNode>> _forItems = new Dictionary<string, List<AdditionalXNode>>();
    private readonly Dictionary<string, List<AdditionalXNode>> _forWxsRoots = new Dictionary<string, List<AdditionalXNode>>();
    private readonly HashSet<string> _markedIds = new HashSet<string>();

    public WxsTagsAdditionalText(IEnumerable<XDocument> xmlAdditionalInnerText)
    {
      foreach (var xElement in (xmlAdditionalInnerText ?? new XDocument[0]).SelectMany(d => d.Root.Elements()))
      {
        var id = (string) xElement.Attribute("Id");
        var target = xElement.Name == "Tag" ? _forItems
          : xElement.Name == "Root" ? _forWxsRoots
          : throw new Exception($"Unexpected element <{xElement.Name}> in additional text; expected <Tag> or <Root>.");
        if (id == null)
          throw new Exception($"<{xElement.Name}> without Id in additional text.");
        var location = (GivenAdditionalTextLocation) Enum.Parse(typeof(GivenAdditionalTextLocation),
          (string) xElement.Attribute("Location") ?? throw new Exception($"<{xElement.Name} Id='{id}'> without Location."));

        if (!target.TryGetValue(id, out var nodes))
          target.Add(id, nodes = new List<AdditionalXNode>());
        nodes.AddRange(xElement.Nodes().Select(n => new AdditionalXNode(location, n)));
      }
    }

    public void MarkTagIds(params string[] ids)
    {
      _markedIds.UnionWith(ids);
    }

    /// <summary>
    /// Returns the Tag ids that no generated item has marked.
    /// </summary>
    public string[] CheckAllIdMarked()
    {
      return _forItems.Keys.Where(id => !_markedIds.Contains(id)).ToArray();
    }

    public bool ContainsForItem(string id)
    {
      return _forItems.ContainsKey(id);
    }

    public IEnumerable<XNode> GetForItem(string id, AdditionalTextLocation location)
    {
      return Get(_forItems, id, location);
    }

    public IEnumerable<XNode> GetForWxsRoot(string wxsRootId, AdditionalTextLocation location)
    {
      return Get(_forWxsRoots, wxsRootId, location);
    }

    private static XNode[] Get(Dictionary<string, List<AdditionalXNode>> texts, string id, AdditionalTextLocation location)
    {
      return texts.TryGetValue(id, out var nodes)
        ? nodes.Where(n => n.LocationIs(location)).Select(n => n.XNode).ToArray()
        : new XNode[0];
    }
  }
}
