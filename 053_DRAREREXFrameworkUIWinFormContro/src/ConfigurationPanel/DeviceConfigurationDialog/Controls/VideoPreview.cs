/*
 * Shows a device preview control under a strip of tabs, one per video stream, and tracks the
 * selected stream's access point. SetStreams rebuilds the tabs in StreamingIndex order. It keeps
 * the current selection if a tab still carries that access point, or else picks the first stream.
 * Clear sets the selection to null and empties the strip. Moving the selection to a non-null value
 * raises VideoStreamTypeChangeRequested, whether the move comes from a tab click or from
 * SetStreams.
 */
#region Using directives

using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

#endregion

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
	public partial class VideoPreview : UserControl, IVideoPreview
	{
		/// <summary>
		/// Tab strip height in pixels, used both to push the preview down and to report
		/// QualitySelectorHeight.
		/// </summary>
		private const int TABS_HEIGHT = 24;

		private string _videoStreamAccessPoint;

		public VideoPreview(IDevicePreview devicePreview)
		{
			InitializeComponent();
			DevicePreview = Guard.ArgumentNotNull(devicePreview, nameof(devicePreview));
			Controls.Add(devicePreview.Control);
			// Placed below the tab strip, which is docked at the top and starts visible.
			devicePreview.Control.Location = new Point(0, TABS_HEIGHT);
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);

			DoubleBuffered = true;
		}

		#region IVideoPreview

		public event EventHandler VideoStreamTypeChangeRequested;

		public IDevicePreview DevicePreview { get; private set; }

		public Control Control => this;

		public int QualitySelectorHeight => ShowQualitySelector ? TABS_HEIGHT : 0;

		public bool ShowQualitySelector
		{
			get => _qualitySelector.Visible;
			set
			{
				_qualitySelector.Visible = value;
				// The preview moves to the top when the strip hides, so it never leaves an empty
				// band.
				DevicePreview.Control.Location = new Point(0, value ? TABS_HEIGHT : 0);
			}
		}

		public string VideoStreamAccessPoint
		{
			get => _videoStreamAccessPoint;
			private set
			{
				// An equal value does nothing, so the event fires only on a real change.
				if (_videoStreamAccessPoint != value)
				{
					_videoStreamAccessPoint = value;
					_qualitySelector.SetActiveItem(_videoStreamAccessPoint);
					// A null value, from Clear or an empty stream list, updates the tabs but
					// raises no event.
					if (_videoStreamAccessPoint != null)
						CallHelper.Call(VideoStreamTypeChangeRequested, this);
				}
			}
		}
		#endregion

		private void onStreamLabelClicked(object sender, DataEventArgs<object> e)
		{
			var streamId = e.Data as string;
			// Data that is not a string, and clicks on the tab already active, are ignored.
			if (streamId != null && VideoStreamAccessPoint != streamId)
				VideoStreamAccessPoint = streamId;
		}

		public void SetStreams(IVideoStreamingUnitTypeDescriptor[] streamDescriptors)
		{
			beginUpdate();
			try
			{
				cleanup();
				var streams = streamDescriptors
					   .OrderBy(descriptor => descriptor.StreamingIndex)
					   .ToArray();
				_qualitySelector.SetItems(streams, item => item.DisplayName, item => item.AccessPoint);
				_qualitySelector.ItemClicked += onStreamLabelClicked;

				foreach (var label in _qualitySelector.Labels)
					_toolTip.SetToolTip(label, streamDescriptors.FirstOrDefault(desc => desc.AccessPoint == label.Tag.ToString()).DisplayIdWithName);

				// If the current access point still has a tab, it is only highlighted and no event
				// fires. Otherwise the first stream by StreamingIndex is selected and the event
				// fires, or nothing is selected if the list is empty.
				if (_qualitySelector.Labels.FirstOrDefault(label => label.Tag?.ToString().Equals(VideoStreamAccessPoint) ?? false) != null)
				{
					_qualitySelector.SetActiveItem(VideoStreamAccessPoint);
				}
				else
				{
					var defaultStream = streams.FirstOrDefault();
					VideoStreamAccessPoint = defaultStream?.AccessPoint;
				}
			}
			finally
			{
				endUpdate();
			}
		}

		public void Clear()
		{
			// Cleared before the tabs are removed; the value becomes null, so no event is raised.
			VideoStreamAccessPoint = null;
			beginUpdate();
			try
			{
				cleanup();
			}
			finally
			{
				endUpdate();
			}
		}

		private void cleanup()
		{
			_toolTip.RemoveAll();
			// Tabs and column styles are both removed so SetItems starts from an empty strip.
			_qualitySelector.Controls.Clear();
			_qualitySelector.ColumnStyles.Clear();
		}

		private void beginUpdate()
		{
			_qualitySelector.SuspendLayout();
		}

		private void endUpdate()
		{
			// Paired with beginUpdate inside finally, so layout resumes even if a rebuild throws;
			// PerformLayout then lays the strip out once for the whole batch.
			_qualitySelector.ResumeLayout(false);
			_qualitySelector.PerformLayout();
		}
	}
}
