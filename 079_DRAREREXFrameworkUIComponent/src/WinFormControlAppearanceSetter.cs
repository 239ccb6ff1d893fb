using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Utility.Theme;

namespace DRAREREX.Framework.UI.Component
{
    /// <summary>
    /// Gives Windows Forms controls the look of the current theme. The theme's skin for this type
    /// and the skin id given by the program fills Style; without such a skin Style stays empty and
    /// controls keep their own look. Unset colours (Color.Empty) and fonts (null) are skipped.
    /// </summary>
    public class WinFormControlAppearanceSetter : IWinFormControlAppearanceSetter, IThemeable
    {
        public WinFormControlAppearanceSetter(IThemeManager themeManager, string skinId)
        {
            SkinId = skinId;
            Style = new WinFormControlStyle();
            themeManager.Apply(this);
        }

        public string SkinId { get; }

        public WinFormControlStyle Style { get; set; }

        /// <summary>
        /// Applies Style to the control and to all the controls it contains.
        /// </summary>
        public void SetAppearance(Control control)
        {
            apply(control);
            foreach (Control child in control.Controls)
            {
                SetAppearance(child);
            }
        }

        private void apply(Control control)
        {
            switch (control)
            {
                case Form form:
                    setBackColor(form, Style.FormBackColor);
                    break;
                case TreeView treeView:
                    setColorsAndFont(treeView, Style.TreeViewBackColor, Style.TreeViewForeColor, Style.TreeViewFont);
                    break;
                case DataGridView grid:
                    grid.EnableHeadersVisualStyles = Style.EnableHeadersVisualStyles;
                    setFont(grid, Style.GridFont);
                    if (!Style.GridBackColor.IsEmpty) grid.BackgroundColor = Style.GridBackColor;
                    if (!Style.BorderColor.IsEmpty) grid.GridColor = Style.BorderColor;
                    setCellStyle(grid.DefaultCellStyle, Style.GridPrimaryBackColor, Style.GridPrimaryForeColor);
                    setCellStyle(grid.AlternatingRowsDefaultCellStyle, Style.GridSecondaryBackColor, Style.GridSecondaryForeColor);
                    if (!Style.SelectionBackColor.IsEmpty) grid.DefaultCellStyle.SelectionBackColor = Style.SelectionBackColor;
                    if (!Style.SelectionTextColor.IsEmpty) grid.DefaultCellStyle.SelectionForeColor = Style.SelectionTextColor;
                    break;
                case PropertyGrid propertyGrid:
                    setFont(propertyGrid, Style.GridFont);
                    if (!Style.GridPrimaryBackColor.IsEmpty) propertyGrid.ViewBackColor = Style.GridPrimaryBackColor;
                    if (!Style.GridPrimaryForeColor.IsEmpty) propertyGrid.ViewForeColor = Style.GridPrimaryForeColor;
                    if (!Style.PropertyGridHelpTextBackColor.IsEmpty) propertyGrid.HelpBackColor = Style.PropertyGridHelpTextBackColor;
                    if (!Style.PropertyGridCategoryTextColor.IsEmpty) propertyGrid.CategoryForeColor = Style.PropertyGridCategoryTextColor;
                    if (!Style.PropertyGridLineColor.IsEmpty) propertyGrid.LineColor = Style.PropertyGridLineColor;
                    break;
                case Button button:
                    setColorsAndFont(button, Style.ButtonBackColor, Style.ButtonForeColor, Style.ButtonFont);
                    button.FlatStyle = Style.ButtonFlatStyle;
                    button.UseVisualStyleBackColor = Style.EnableButtonVisualStyles;
                    break;
                case GroupBox groupBox:
                    setColorsAndFont(groupBox, Style.GroupBoxBackColor, Style.GroupBoxForeColor, Style.GroupBoxFont);
                    break;
                case SplitContainer splitContainer:
                    setBackColor(splitContainer, Style.SplitContainerBackColor);
                    setBackColor(splitContainer.Panel1, Style.SplitContainerPanel1BackColor);
                    setBackColor(splitContainer.Panel2, Style.SplitContainerPanel2BackColor);
                    break;
                case SplitterPanel _:
                    break;
                case Panel panel:
                    setBackColor(panel, Style.PanelBackColor);
                    break;
                case LinkLabel linkLabel:
                    setFont(linkLabel, Style.LabelFont);
                    if (!Style.LinkLabelForeColor.IsEmpty) linkLabel.LinkColor = Style.LinkLabelForeColor;
                    if (!Style.ActiveLinkLabelColor.IsEmpty) linkLabel.ActiveLinkColor = Style.ActiveLinkLabelColor;
                    if (!Style.VisitedLinkLabelForeColor.IsEmpty) linkLabel.VisitedLinkColor = Style.VisitedLinkLabelForeColor;
                    if (!Style.DisabelLinkLabelColor.IsEmpty) linkLabel.DisabledLinkColor = Style.DisabelLinkLabelColor;
                    break;
                case Label label:
                    setColorsAndFont(label, Color.Empty, Style.LabelForeColor, Style.LabelFont);
                    break;
                case CheckBox checkBox:
                    setColorsAndFont(checkBox, Color.Empty, Style.CheckBoxForeColor, Style.CheckBoxFont);
                    break;
                case RadioButton radioButton:
                    setColorsAndFont(radioButton, Color.Empty, Style.RadioButtonForeColor, Style.RadioButtonFont);
                    break;
                case ComboBox comboBox:
                    setColorsAndFont(comboBox, Style.ComboBoxBackColor, Style.ComboBoxForeColor, Style.ComboBoxFont);
                    comboBox.FlatStyle = Style.ComboBoxFlatStyle;
                    break;
                case ListBox listBox:
                    setColorsAndFont(listBox, Style.ListBoxBackColor, Style.ListBoxForeColor, Style.ListBoxFont);
                    break;
                case TextBoxBase textBox:
                    setColorsAndFont(textBox, Style.TextBoxBackColor, Style.TextBoxForeColor, Style.TextBoxFont);
                    break;
                case ListView listView:
                    setBackColor(listView, Style.ListViewBackColor);
                    break;
            }
        }

        private static void setColorsAndFont(Control control, Color backColor, Color foreColor, ThemeFont font)
        {
            setBackColor(control, backColor);
            if (!foreColor.IsEmpty)
            {
                control.ForeColor = foreColor;
            }
            setFont(control, font);
        }

        private static void setBackColor(Control control, Color backColor)
        {
            if (!backColor.IsEmpty)
            {
                control.BackColor = backColor;
            }
        }

        private static void setFont(Control control, ThemeFont font)
        {
            if (font != null)
            {
                control.Font = font.GetFont();
            }
        }

        private static void setCellStyle(DataGridViewCellStyle cellStyle, Color backColor, Color foreColor)
        {
            if (!backColor.IsEmpty) cellStyle.BackColor = backColor;
            if (!foreColor.IsEmpty) cellStyle.ForeColor = foreColor;
        }
    }
}
