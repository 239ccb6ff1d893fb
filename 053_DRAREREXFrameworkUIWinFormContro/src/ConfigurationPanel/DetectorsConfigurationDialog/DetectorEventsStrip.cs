using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog
{
	/// <summary>
	/// Horizontal strip of a detector's events, newest first, one <see cref="DetectorEventSnapshotControl"/>
	/// each; it scrolls when the events do not fit.
	/// </summary>
	public class DetectorEventsStrip : FlowLayoutPanel, IDetectorEventsStrip
	{
		public DetectorEventsStrip()
		{
			FlowDirection = FlowDirection.LeftToRight;
			WrapContents = false;
			AutoScroll = true;
		}

		/// <summary>
		/// An event not yet in the strip is added at its start; a known one gets the new frame, and
		/// is marked ended once its snapshot says so. A placeholder snapshot shows no frame.
		/// </summary>
		public bool AddOrUpdateEvent(DetectorEventSnapshot eventSnapshot, Bitmap snapshot, bool isSnapshotEmpty)
		{
			var control = findControl(eventSnapshot.EventId);
			var added = control == null;
			if (added)
			{
				control = new DetectorEventSnapshotControl(eventSnapshot);
				Controls.Add(control);
				Controls.SetChildIndex(control, 0);
			}

			if (!isSnapshotEmpty)
				control.ShowSnapshot(snapshot);
			if (eventSnapshot.IsEnded)
				control.DisableSnapshot();

			return added;
		}

		public void BeginUpdate()
		{
			SuspendLayout();
		}

		public void EndUpdate()
		{
			ResumeLayout(true);
		}

		public void UpdateEventFrame(Guid eventId, Bitmap snapshot)
		{
			findControl(eventId)?.ShowSnapshot(snapshot);
		}

		public void Reset()
		{
			var controls = Controls.OfType<DetectorEventSnapshotControl>().ToList();
			Controls.Clear();
			controls.ForEach(c => c.Dispose());
		}

		private DetectorEventSnapshotControl findControl(Guid eventId)
		{
			return Controls.OfType<DetectorEventSnapshotControl>().FirstOrDefault(c => c.EventSnapshot.EventId == eventId);
		}
	}
}
