/*
 * Holds one list view row's data: an image index, its sub-item strings, an arbitrary tag and its
 * own tooltip info, reported through HelpText.
 */
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ListView;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls.ListView
{
  public class ListViewRow : UIAObjectGuidSupport, IListViewRow
  {
    public ListViewRow(int imageIndex, IList<string> subItems)
    {
      // The guard rejects a null or empty list at construction; the public SubItems setter does no
      // such check afterwards.
      SubItems = Guard.ArgumentNotNullOrEmpty(subItems, "subItems");
      ImageIndex = imageIndex;
      // ListViewBody copies this into its own tooltip when the row is hovered, and asks listeners
      // for text when Text is empty.
      ToolTipInfo = new ToolTipInfo();
    }

    public int ImageIndex { get; set; }

    public IEnumerable<string> SubItems { get; set; }

    public object Tag { get; set; }

    public ToolTipInfo ToolTipInfo { get; private set; }

    public override HelpText HelpText
    {
      get
      {
        var ht = base.HelpText;
        ht.AddValue("ImageIndex", ImageIndex);
        ht.AddValue("Tag", Tag);
        ht.AddValue("ToolTipInfo", ToolTipInfo);
        // ToList turns the enumerable into a concrete list before it is added to the diagnostic
        // text.
        ht.AddValue("SubItems", SubItems.ToList());
        return ht;
      }
    }
  }
}
