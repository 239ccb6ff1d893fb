/*
 * Ordered, name-keyed set of XML attributes that enumerates in insertion order and throws on Add
 * when a name is already present.
 */
using System.Collections;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Specialized;
using System.Collections.Generic;

namespace WixBuilderT4Lib.WixSources
{
  public class WxsAttributes : IEnumerable<XAttribute>
  {
    private readonly OrderedDictionary _attrs = new OrderedDictionary();

    public void Add(IEnumerable<XAttribute> xAttrs)
    {
      foreach (var xAttr in xAttrs)
      {
        Add(xAttr);
      }
    }

    public void Add(XAttribute xAttr)
      => Add(xAttr.Name.ToString(), xAttr.Value.ToString());

    public void Add(string name, string value)
    {
      if (_attrs.Contains(name))
        throw new System.Exception($"WxsAttributes already contains {name}='{_attrs[name]}'. Cann't set {name}='{value}'.");

      _attrs.Add(name, new XAttribute(name, value));
    }

    /// <summary>
    /// Returns a new set and leaves both inputs untouched. This set's entries come first, then
    /// newAttrs overwrite same-named entries in place and append new names. For example, {Id,
    /// Source} merged with {Source=x, Vital} gives Id, Source=x, Vital.
    /// </summary>
    public WxsAttributes Merge(WxsAttributes newAttrs)
    {
      var merged = new WxsAttributes();

      void SetToMergedFrom(WxsAttributes wxsAttrs)
      {
        foreach (var key in wxsAttrs._attrs.Keys.Cast<string>())
          merged._attrs[key] = wxsAttrs._attrs[key];
      }

      SetToMergedFrom(this);
      SetToMergedFrom(newAttrs);

      return merged;
    }

    public IEnumerator<XAttribute> GetEnumerator()
      => _attrs.Values.Cast<XAttribute>().GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
