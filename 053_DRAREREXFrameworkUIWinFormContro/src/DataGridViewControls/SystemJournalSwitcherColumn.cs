/*
 * A journal-switcher image column whose cells are SystemJournalSwitcherCell instances.
 */
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.DataGridViewControls
{
    /// <summary>
    /// Столбец типа "Выключателя" журнала. 
    /// </summary>
    public sealed class SystemJournalSwitcherColumn : DataGridViewImageColumn
    {
        public SystemJournalSwitcherColumn()
        {
            CellTemplate = new SystemJournalSwitcherCell();
        }

        /// <summary>
        /// Clears the held flag in every row's cell; it needs the column to be attached to a grid
        /// and every cell in it to be a SystemJournalSwitcherCell.
        /// </summary>
        internal void ReleasePressesMode()
        {
            for (var i = 0; i < DataGridView.Rows.Count; ++i)
            {
                var cell = (SystemJournalSwitcherCell) DataGridView[Index, i];
                cell.ReleasePressesMode();
            }
        }
    }
}
