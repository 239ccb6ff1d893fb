/*
 * A serializable set of theme values for WinForms controls: colors, ThemeFont fonts, FlatStyle
 * choices, visual-style switches and bitmaps, grouped by control kind such as tree views, grids,
 * buttons, check boxes, list boxes and links. It holds no logic; every property is an
 * auto-property that keeps whatever is assigned to it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Utility.Theme;

namespace DRAREREX.Framework.UI.Contracts
{
    /// <summary>
    /// Runtime serialization copies every backing field, so each assigned ThemeFont and Bitmap must
    /// itself be serializable for a filled-in instance to serialize.
    /// </summary>
    [Serializable]
    public class WinFormControlStyle
    {
        /// <summary>
        /// Unset bools start false, so both visual-style switches are off in a new instance.
        /// </summary>
        public bool EnableHeadersVisualStyles { get; set; }

        public bool EnableButtonVisualStyles { get; set; }

        /// <summary>
        /// Each Color property defaults to Color.Empty until assigned, and Color.Empty does not
        /// compare equal to any named or ARGB color.
        /// </summary>
        public Color DefaultBackColor { get; set; }

        public Color FormBackColor { get; set; }

        public Color TreeViewBackColor { get; set; }

        public Color TreeViewForeColor { get; set; }

        public Color TreViewSelectedNodeBackColor { get; set; }

        /// <summary>
        /// Every ThemeFont and Bitmap property starts out null, so code reading a new instance must
        /// allow for missing fonts and images.
        /// </summary>
        public ThemeFont TreeViewFont { get; set; }

        public Color GridBackColor { get; set; }

        public Color GridSecondaryBackColor { get; set; }

        public Color PropertyGridHelpTextBackColor { get; set; }

        public Color GridPrimaryBackColor { get; set; }

        public ThemeFont GridFont { get; set; }

        public Color PropertyGridCategoryTextColor { get; set; }

        public Color GridSecondaryForeColor { get; set; }

        public Color GridPrimaryForeColor { get; set; }

        public Color ButtonBackColor { get; set; }

        public Color ButtonForeColor { get; set; }

        public ThemeFont ButtonFont { get; set; }

        /// <summary>
        /// Both ButtonFlatStyle and ComboBoxFlatStyle default to FlatStyle.Flat, the enum's zero
        /// value, when left unset.
        /// </summary>
        public FlatStyle ButtonFlatStyle { get; set; }

        public Color GroupBoxBackColor { get; set; }

        public Color GroupBoxForeColor { get; set; }

        public ThemeFont GroupBoxFont { get; set; }

        public Color SplitContainerPanel1BackColor { get; set; }

        public Color SplitContainerPanel2BackColor { get; set; }

        public Color SplitContainerBackColor { get; set; }

        public Color ControlBackColor { get; set; }

        public Color PanelBackColor { get; set; }

        public ThemeFont LabelFont { get; set; }

        public Color LabelForeColor { get; set; }

        public Color HeaderLabelForeColor { get; set; }

        public Color WarningLabelForeColor { get; set; }

        public Color ColorFrom { get; set; }

        public Color ColorTo { get; set; }

        public ThemeFont CheckBoxFont { get; set; }

        public Color CheckBoxForeColor { get; set; }

        public Color RadioButtonForeColor { get; set; }

        public ThemeFont RadioButtonFont { get; set; }

        public Color ComboBoxBackColor { get; set; }

        public FlatStyle ComboBoxFlatStyle { get; set; }

        public Color ComboBoxForeColor { get; set; }

        public ThemeFont ComboBoxFont { get; set; }

        public Color ListBoxBackColor { get; set; }

        public Color ListBoxForeColor { get; set; }

        public ThemeFont ListBoxFont { get; set; }

        public Color TextBoxBackColor { get; set; }

        public Color TextBoxForeColor { get; set; }

        public Color LinkLabelForeColor { get; set; }

        public Color ActiveLinkLabelColor { get; set; }

        public Color VisitedLinkLabelForeColor { get; set; }

        public Color DisabelLinkLabelColor { get; set; }

        public ThemeFont TextBoxFont { get; set; }

        public Color ListViewBackColor { get; set; }

        public Color SelectionBackColor { get; set; }

        public Color SelectionTextColor { get; set; }

        public Color CellCrossingHighlightBackColor { get; set; }

        public Color CellCrossingSelectionBackColor { get; set; }

        public Color BorderColor { get; set; }

        public Color SelectedItemWithFocusBackColor { get; set; }

        public Color SelectedItemWithFocusForeColor { get; set; }

        public Color PropertyGridLineColor { get; set; }

        /// <summary>
        /// The setter stores the reference it is given, so this object and the caller share the
        /// same Bitmap instance.
        /// </summary>
        public Bitmap PropertyErrorStatusImage { get; set; }

        public Bitmap PropertyModifiedStatusImage { get; set; }

        public Color RootLevelColor { get; set; }

        public Bitmap CustomCheckBoxNormalImage { get; set; }

        public Bitmap CustomCheckBoxHoverImage { get; set; }

        public Bitmap CustomCheckBoxPressedImage { get; set; }

        public Bitmap CustomCheckBoxCheckedImage { get; set; }

        public Bitmap CustomCheckBoxIndeterminateImage { get; set; }

        public Bitmap CustomRadioButtonNormalImage { get; set; }

        public Bitmap CustomRadioButtonCheckedImage { get; set; }

        public Bitmap CustomRadioButtonHoverImage { get; set; }

        public Bitmap CustomRadioButtonPressedImage { get; set; }
    }
}
