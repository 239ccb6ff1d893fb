using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    /// <summary>
    /// Кастомизированная checkbox в виде радиокнопки
    /// Класс используется в списке архивов, который показывает 'ExclusiveVisibility' для камер
    ///
    /// Разработанный класс представляет из себя костыль, так как grid view checkboxes не позволяют управлять отдельной частью 
    /// cells (только всей целиком), а радиокнопки не могут существовать отдельно от формы (GetParent)
    /// </summary>
    internal class DataGridViewRadioButton : CustomRadioButton
    {
        /// <summary>
        /// The radio button is never placed on a form; the grid cell owns it and drives its
        /// painting and hover state through the members below.
        /// </summary>
        public DataGridViewRadioButton()
        {
            CheckAlign = ContentAlignment.MiddleCenter;
        }

        /// <summary>
        /// Draws the button into the grid's Graphics at the cell position, so the button's own
        /// coordinates start at the cell's top-left corner.
        /// </summary>
        public void DoPaint(Graphics tableGraphics, Rectangle cellBounds, Color cellColor)
        {
            // A hidden button draws nothing, so an indeterminate cell shows only its background
            // and fill.
            if (!Visible)
            {
                return;
            }
            
            // The translation and clip are undone by Restore below; without that step the rest of
            // the grid row would paint shifted and clipped.
            var savedState = tableGraphics.Save();
            tableGraphics.TranslateTransform(cellBounds.X, cellBounds.Y);
            tableGraphics.Clip = new Region(new Rectangle(0, 0, cellBounds.Width, cellBounds.Height));

            BackColor = cellColor;
            
            // The size is set before OnPaint so the centred check mark is laid out for this cell.
            Size = cellBounds.Size;
            OnPaint(new PaintEventArgs(tableGraphics, cellBounds));

            
            tableGraphics.Restore(savedState);
            Invalidate();
        }

        public void SendMouseEnter() => OnMouseEnter(EventArgs.Empty);

        public void SendMouseLeave() => OnMouseLeave(EventArgs.Empty);
    }
}
