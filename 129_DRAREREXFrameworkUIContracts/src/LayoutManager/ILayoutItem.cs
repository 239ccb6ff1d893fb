namespace DRAREREX.Framework.UI.Contracts.LayoutManager
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Layout data of one element: float bounds, size limits and spacing.
    /// </summary>
    public interface ILayoutItem
    {
        /// <summary>
        /// Set by InvalidateLayout and cleared by ValidateLayout.
        /// </summary>
        bool IsLayoutDirty { get; }

        // В дополнение к Location.
        // Location по прежнему показывает верхний левый угол.
        // Оставляем, т.к. много кода работает на integer координатах.
        RectangleF BoundsF { get; set; }

        /// <summary>
        /// MinimumSize and MaximumSize are integer sizes, while BoundsF is in floats.
        /// </summary>
        Size MinimumSize { get; set; }

        Size MaximumSize { get; set; }

        Size PreferredSize { get; }

        Padding Padding { get; set; }

        /// <summary>
        /// Определяет интервал между элементом и его соседями.
        /// </summary>
        Padding Margin { get; set; }

        void InvalidateLayout();

        void ValidateLayout();
    }
}
