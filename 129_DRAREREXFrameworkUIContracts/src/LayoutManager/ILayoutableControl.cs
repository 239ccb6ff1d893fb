/*
 * A control that layout managers move and size. It carries integer geometry in the style of a
 * Windows Forms control alongside the floating-point BoundsF of ILayoutItem, and adds change
 * events and a control state query.
 */
namespace DRAREREX.Framework.UI.Contracts.LayoutManager
{
    using DRAREREX.Framework.Utility.CustomUIA;
    using System.Drawing;
    using System.Windows.Forms;
    using GraphicControls;

    public interface ILayoutableControl : ILayoutItem, IUIAProviderSupport
    {
        string Name { get; set; }
        /// <summary>
        /// Width and Height are read-only here; change them through Size, Bounds or SetBounds.
        /// </summary>
        int Width { get; }
        int Height { get; }
        Point Location { get; set; }
        Size Size { get; set; }
        Rectangle ClientRectangle { get; }
        Size ClientSize { get; }
        Rectangle Bounds { get; set; }
        void SetBounds(int x, int y, int width, int height);

        // A copypasta from Control
        event System.EventHandler MaximumSizeChanged;
        event System.EventHandler SizeChanged;
        event System.EventHandler LocationChanged;
        event System.EventHandler ClientSizeChanged;
        event System.EventHandler PaddingChanged;
        bool GetStateValue(ControlState flag);
    }
}
