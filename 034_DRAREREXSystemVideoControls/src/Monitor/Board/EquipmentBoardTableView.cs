/*
 * Empty TableView subclass that adds no behaviour of its own.
 */
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;

namespace DRAREREX.System.Video.Controls.Monitor.Board
{
	public class EquipmentBoardTableView : TableView
	{
		public EquipmentBoardTableView()
		{
		}
	}
}
