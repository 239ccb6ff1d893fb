namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ControlToolbar
{
    /// <summary>
    /// Column and row of a control in a panel's table; cells compare by value.
    /// </summary>
    public struct TableCell
    {
        public TableCell(int column, int row)
        {
            Column = column;
            Row = row;
        }

        public int Column { get; }

        public int Row { get; }
    }
}
