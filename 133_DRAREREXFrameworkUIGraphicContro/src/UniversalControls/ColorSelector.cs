using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    /// <summary>
    /// The colour grid ColorCombo drops down: one checkable colour button a colour, at most one
    /// checked; checking one selects its colour.
    /// </summary>
    public class ColorSelector : UniversalWidget
    {
        private const int COLUMNS = 8;

        private static readonly Color[] _colors =
        {
            Color.Black, Color.Gray, Color.Maroon, Color.Olive, Color.Green, Color.Teal, Color.Navy, Color.Purple,
            Color.White, Color.Silver, Color.Red, Color.Yellow, Color.Lime, Color.Aqua, Color.Blue, Color.Fuchsia
        };

        private readonly List<ColorCheckButton> _buttons = new List<ColorCheckButton>();
        private Color _selectedColor;
        private bool _updating;

        public ColorSelector()
        {
            var layout = new TableLayout();
            for (int i = 0; i < _colors.Length; i++)
            {
                var button = new ColorCheckButton(_colors[i]);
                button.CheckedChanged += button_CheckedChanged;
                _buttons.Add(button);
                layout.Add(button, i % COLUMNS, i / COLUMNS);
            }
            Layout = layout;
        }

        /// <summary>
        /// Raised when the selected colour changes, from the grid or through SelectedColor.
        /// </summary>
        public event EventHandler SelectedChanged;

        public Color SelectedColor
        {
            get { return _selectedColor; }
            set
            {
                if (_selectedColor == value)
                    return;

                _selectedColor = value;
                checkOnly(_buttons.FirstOrDefault(button => button.FunctionalColor.ToArgb() == value.ToArgb()));
                CallHelper.Call(this, SelectedChanged);
            }
        }

        private void button_CheckedChanged(object sender, EventArgs e)
        {
            var button = (ColorCheckButton)sender;
            if (_updating || !button.IsChecked)
                return;

            SelectedColor = button.FunctionalColor;
        }

        private void checkOnly(ColorCheckButton selected)
        {
            _updating = true;
            try
            {
                _buttons.ForEach(button => button.IsChecked = button == selected);
            }
            finally
            {
                _updating = false;
            }
        }
    }
}
