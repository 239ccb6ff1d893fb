namespace DRAREREX.System.Video.Controls.Monitor.Board
{
	/// <summary>
	/// Skin ids of the status board editor's server rows (declared nowhere; written from
	/// StatusBoardEditorServer, which reads them). No skin that came with the project names them.
	/// </summary>
	public static class StatusBoardSkinConstants
	{
		public const string STATUSBOARDEDITOR_SERVERNAMELABEL_SKINID = "StatusBoardEditor.ServerNameLabel";

		public const string STATUSBOARDEDITOR_REMOVESERVER_SKINID = "StatusBoardEditor.RemoveServerButton";
	}
}
