/*
 * Combo box that shows a color swatch and opens a popup color picker. The static view is built
 * before the base constructor runs. The popup then creates the selector that SelectedColor reads
 * and writes. Each selection change repaints the inner layout widget with the chosen color and
 * raises the item-selected notification.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.GraphicControls.Images;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    public class ColorCombo : BaseCombo
    {
        public ColorCombo()
            : base(createView(), "ComboBox.DropDownBtn")
        {
            Popup = createPopup();
        }

        public Color SelectedColor
        {
            get { return _selector.SelectedColor; }
            set { _selector.SelectedColor = value; }
        }

        private ColorSelector _selector;

        private static UniversalWidget createView()
        {
            UniversalWidget view = new UniversalWidget { MinimumSize = new Size(30, 0), Padding = new Padding(2) };
            TextBox.SetImage(view, "TextBox.Box", false);

            UniversalWidget layout = new UniversalWidget();
            view.Layout = layout;

            return view;
        }

        private Popup createPopup()
        {
            _selector = new ColorSelector();
            _selector.SelectedChanged += onColorChanged;

            return new Popup { BackgroundImage = Dialog.CreateBackgroundImage(), Padding = new Padding(2), Layout = _selector };
        }

        /// <summary>
        /// Relies on the view built by createView, whose Layout is the inner widget used as the
        /// swatch.
        /// </summary>
        private void onColorChanged(object sender, EventArgs e)
        {
            ((View as UniversalWidget).Layout as UniversalWidget).BackgroundImage = new WidgetColorImage(SelectedColor);
            OnItemSelected();
        }
    }
}
