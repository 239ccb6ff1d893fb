/*
 * Holds one image string for each detector state shown by an alert selector, as plain settable
 * properties with no logic or checks. Every property is null until something assigns it.
 */
using System;
using DRAREREX.System.Video.Contracts.Controls.AlertSelector;

namespace DRAREREX.System.Video.Controls.AlertSelector
{
	/// <summary>
	/// Serialization needs every field to be serializable; all the backing fields here are strings.
	/// </summary>
	[Serializable]
	public class AlertSelectorViewStyle : IAlertSelectorViewStyle
	{
		#region IAlertSelectorViewStyle members

		public string BackgroundChangedDetectorImage { get; set; }

		public string BlindedDetectorImage { get; set; }

		public string ClosedDetectorImage { get; set; }

		public string CrossOneLineDetectorImage { get; set; }

		public string DisconnectedDetectorImage { get; set; }

		public string LongInZoneDetectorImage { get; set; }

		public string LostObjectDetectorImage { get; set; }

		public string LyingManDetectorImage { get; set; }

		public string MotionDetectedDetectorImage { get; set; }

		public string MoveInZoneDetectorImage { get; set; }

		public string RunningManDetectorImage { get; set; }

		public string ShiftedDetectorImage { get; set; }

		public string StopInZoneDetectorImage { get; set; }

		public string SuspectSituationDetectorImage { get; set; }

		public string UnfocusedDetectorImage { get; set; }

		public string UnknownDetectorImage { get; set; }

		#endregion
	}
}
