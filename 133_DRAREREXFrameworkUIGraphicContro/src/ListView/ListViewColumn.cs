/*
 * Describes one list view column: a width, a flag saying whether that width is flexible, and
 * padding, all reported through HelpText.
 */
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ListView;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls.ListView
{
  public class ListViewColumn : UIAObjectGuidSupport, IListViewColumn
  {
    public ListViewColumn(int width, bool flexibleWidth)
    {
      IsFlexibleWidth = flexibleWidth;
      Width = width;
    }

    public int Width { get; set; }

    /// <summary>
    /// Fixed at construction; Width and Padding can still be changed afterwards.
    /// </summary>
    public bool IsFlexibleWidth
    {
      get; private set;
    }
    public Padding Padding
    {
      get; set;
    }

    public override HelpText HelpText
    {
      get
      {
        var ht = base.HelpText;
        ht.AddValue("Width", Width);
        ht.AddValue("IsFlexibleWidth", IsFlexibleWidth);
        ht.AddValue("Padding", Padding);

        return ht;
      }
    }
  }
}
