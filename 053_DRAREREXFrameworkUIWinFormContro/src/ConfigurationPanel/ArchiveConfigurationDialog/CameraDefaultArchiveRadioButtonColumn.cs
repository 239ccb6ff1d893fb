/*
 * Grid column built on CameraDefaultArchiveRadioButtonCell, with centred content and null values
 * formatted as Indeterminate so rows without a value show no radio button.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    /// <summary>
    /// Кастомный столбец со своей ячейкой
    /// </summary>
    public class CameraDefaultArchiveRadioButtonColumn : DataGridViewColumn
    {
        public CameraDefaultArchiveRadioButtonColumn() : base(new CameraDefaultArchiveRadioButtonCell())
        {
            // NullValue supplies the formatted value for null cells. Because the cell hides its
            // radio button on Indeterminate, empty cells are drawn blank.
            DefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleCenter,
                NullValue = CheckState.Indeterminate
            };
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            // Null passes the type check and is stored as the template. Any other cell type throws
            // InvalidCastException.
            set
            {
                // Ensure that the cell used for the template is a CameraDefaultArchiveRadioButtonCell.
                if (value != null && !(value is CameraDefaultArchiveRadioButtonCell))
                {
                    throw new InvalidCastException("Wrong cell template type");
                }
                base.CellTemplate = value;
            }
        }
    }
}
