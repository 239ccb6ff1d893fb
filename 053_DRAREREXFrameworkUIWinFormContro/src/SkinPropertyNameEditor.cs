using System.Drawing.Design;

namespace DRAREREX.Framework.UI.WinFormControls
{
    /// <summary>
    /// Design-time editor of a property holding the name of a skin's picture (BaseArchiveDomesticVolumeEditor's
    /// legend and status images): the property grid edits the name as text.
    /// </summary>
    public class SkinPropertyNameEditor : UITypeEditor
    {
    }
}
