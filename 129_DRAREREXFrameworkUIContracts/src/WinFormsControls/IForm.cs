/*
 * The basic form operations: show, close, hide, and set bounds from a rectangle.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    using System.Drawing;

    public interface IForm
    {
        void ShowForm();

        void Close();

        void Hide();

        void UpdateBounds(Rectangle bounds);
    }
}
