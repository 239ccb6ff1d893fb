/*
 * Holds a set of colors, fonts and flat styles for WinForms surfaces and control kinds such as
 * forms, tree views, grids, buttons, group boxes, list and text boxes. The class has no logic or
 * defaults of its own, so code that builds an instance must fill each property before other code
 * reads the values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace DRAREREX.Framework.UI.Component
{
    /// <summary>
    /// The attribute lets serializers that check for it persist the whole style set as one object.
    /// </summary>
    [Serializable]
    public  class  WinFormControlStyle
    {
        /// <summary>
        /// Unset Color properties hold Color.Empty, the default value of the struct.
        /// </summary>
        public Color DefaultBackColor { get; set; }
        public Color FormBackColor { get; set; }
       
        public Color TreeViewBackColor { get; set; }
        public Color TreeViewForeColor { get; set; }
        /// <summary>
        /// Font properties start as null until assigned.
        /// </summary>
        public Font TreeViewFont { get; set; }
        public Color GridBackColor { get; set; }
        public Color GridSecondaryBackColor { get; set; }
        public Color GridPrimaryBackColor { get; set; }
        public Font GridFont { get; set; }
        public Color PropertyGridCategoryForeColor { get; set; }
        public Color GridSecondaryForeColor { get; set; }
        public Color GridPrimaryForeColor { get; set; }
        public Color ButtonBackColor { get; set; }
        public Font ButtonFont { get; set; }
        /// <summary>
        /// Unset FlatStyle properties take the enum's zero value, FlatStyle.Flat, not Standard.
        /// </summary>
        public FlatStyle ButtonFlatStyle { get; set; }
        public Color GroupBoxBackColor { get; set; }
        public Color GroupBoxForeColor { get; set; }
        public Font GroupBoxFont { get; set; }
        public Font LabelFont { get; set; }
        public Color LabelForeColor { get; set; }
        public Font CheckBoxFont { get; set; }
        public Color CheckBoxForeColor { get; set; }

        public Color RadioButtonForeColor { get; set; }
        public Font RadioButtonFont { get; set; }

        public Color ComboBoxBackColor { get; set; }
        public FlatStyle ComboBoxFlatStyle { get; set; }
        public Color ComboBoxForeColor { get; set; }
        public Font ComboBoxFont { get; set; }

        public Color ListBoxBackColor { get; set; }
        public Color ListBoxForeColor { get; set; }
        public Font ListBoxFont { get; set; }
        public Color TextBoxBackColor { get; set; }
        public Color TextBoxForeColor { get; set; }
        public Font TextBoxFont { get; set; }
        public Color ListViewBackColor { get; set; }

        public Color SelectionBackColor { get; set; }
        public Color CellCrossingHighlightBackColor { get; set; }
        public Color CellCrossingSelectionBackColor { get; set; }
    }
}
