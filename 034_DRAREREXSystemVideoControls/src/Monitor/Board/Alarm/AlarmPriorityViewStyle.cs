/*
 * Serializable set of image resource names, one for each of five alert priorities plus one for any
 * other value. AlarmPriorityView picks from it by the current priority.
 */
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.Alarm;

namespace DRAREREX.System.Video.Controls.Monitor.Board.Alarm
{
	[global::System.Serializable]
	public class AlarmPriorityViewStyle : IAlarmPriorityViewStyle
	{
		public string AlertPriorityUnspecifiedImage
		{ get; set; }

		public string ApMinimumImage
		{ get; set; }
		
		public string ApLowImage
		{ get; set; }
		
		public string ApMediumImage
		{ get; set; }
		
		public string ApHighImage
		{ get; set; }
		
		public string ApMaximumImage
		{ get; set; }
	}
}
