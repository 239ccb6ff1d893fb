/*
 * A grid column whose cells are NumericUpDownCell instances.
 */
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.DataGridViewControls
{
    public class NumericUpDownColumn:DataGridViewColumn
    {
        public NumericUpDownColumn() : base(new NumericUpDownCell())
        {
        }

        /// <summary>
        /// The setter keeps a template only when its runtime type is NumericUpDownCell or one of
        /// its base types; other templates are dropped without error, and null is passed through.
        /// </summary>
        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                // Ensure that the cell used for the template is a NumericUpDownCell.
                if (value != null && !value.GetType().IsAssignableFrom(typeof(NumericUpDownCell))) return;

                base.CellTemplate = value;
            }
        }
    }
}
