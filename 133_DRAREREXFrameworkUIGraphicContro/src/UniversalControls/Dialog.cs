using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Images;
using DRAREREX.Framework.UI.GraphicControls.Images;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    /// <summary>
    /// Dialog look shared by drawn popups and panels: the theme's dialog background and the
    /// paddings of the dialogs' content (outer margin as BaseDialog's content panel, 5px between
    /// items).
    /// </summary>
    public class Dialog : UniversalWidget
    {
        public static readonly Padding FullPadding = new Padding(10, 5, 10, 10);

        public static readonly Padding InnerPadding = new Padding(5);

        public static IWidgetImage CreateBackgroundImage()
            => new WidgetResourceImage(WidgetImageResourceManager.ImageNames.DIALOG_DIALOG, true);
    }
}
