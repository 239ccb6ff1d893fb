/*
 * A panel with a settable integer Level.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    public interface IHeaderPanel
    {
        int Level { get; set; }
    }
}
