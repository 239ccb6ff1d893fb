/*
 * A label with two settable colors, ColorFrom and ColorTo.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    using System.Drawing;

    public interface ILabel3D
    {
        Color ColorFrom { get;  set; }
        
        Color ColorTo { get; set; }
    }
}
