/*
 * Lays out buttons in a three-column table, appending each to the first free row of its column;
 * FinishAndGetRows pads empty columns before reporting the row count.
 */
using Padding = System.Windows.Forms.Padding;

using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.System.Video.Controls.Monitor.Board
{
	internal class MessageBoardButtons : UniversalWidget
	{
		private readonly TableLayout _table = new TableLayout();

		public MessageBoardButtons()
		{
			_table.Padding = new Padding(3, 0, 3, 5);
			Layout = _table;
		}

		public int FinishAndGetRows()
		{
			// Fill up each lane, so we can adjust the board to the correct size
			if (getRows(0) == 0) _table.Add(new UniversalWidget(), 0, 0);
			if (getRows(1) == 0) _table.Add(new UniversalWidget(), 1, 0);
			if (getRows(2) == 0) _table.Add(new UniversalWidget(), 2, 0);
			return _table.Rows;
		}

		/// <summary>
		/// Clears both the child controls and the table cells so the two stay in step.
		/// </summary>
		public new void Clear()
		{
			Controls.Clear();
			_table.Clear();
		}

		/// <summary>
		/// Counts the filled cells from row 0 until the first empty one, e.g. two buttons give 2,
		/// which is where Add places the next button.
		/// </summary>
		private int getRows(int column)
		{
			int row;
			for (row = 0; !_table.IsEmpty(column, row); row++) { }
			return row;
		}

		public void Add(Button button, int column)
		{
			Controls.Add(button);
			_table.Add(button, column, getRows(column));
		}
	}
}
