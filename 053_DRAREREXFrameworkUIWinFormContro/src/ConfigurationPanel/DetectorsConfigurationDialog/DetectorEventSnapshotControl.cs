/*
 * Shows one detector event as a small tile with the event time, a status line and a cropped frame
 * on which the detected objects are outlined in red. The constructor fills in the time and a
 * loading status. A caller passes the frame bitmap to ShowSnapshot, which crops and scales it
 * around the snapshot's object bounds and swaps it into the picture box. DisableSnapshot puts up
 * the ended status. Disposing the control also disposes the snapshot's frame image and image
 * subscription, so the control owns them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog
{
	public class DetectorEventSnapshotControl : UserControl
	{
		private const string NAME = "DetectorEventInfoControl";

		private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<DetectorEventSnapshotControl>();

		private IContainer components;

		private HeaderLabel3D _labelTime;

		private PictureBox _pictureBox;

		private HeaderLabel3D _labelStatus;

		private readonly Pen _fragmentPen = new Pen(Color.Red, 2);

		public DetectorEventSnapshot EventSnapshot { get; }

		public DetectorEventSnapshotControl(DetectorEventSnapshot eventSnapshot)
		{
			Guard.ArgumentNotNull(eventSnapshot, nameof(eventSnapshot));

			EventSnapshot = eventSnapshot;
			InitializeComponent();
			// Copying ForeColor into DisabledForeColor gives the labels the same text colour in
			// both states.
			_labelTime.DisabledForeColor = _labelTime.ForeColor;
			_labelTime.Text = eventSnapshot.EventTime.ToLongTimeString();
			_labelStatus.DisabledForeColor = _labelStatus.ForeColor;
			_labelStatus.AutoEllipsis = true;
			_labelStatus.Text = StringResources.DetectorEventInfoControl_SnapshotLoadingStatus;
			Name = NAME;
		}

		public void ShowSnapshot(Bitmap snapshot)
		{
			// The old image is disposed only after the new one is assigned, so the picture box
			// never holds a disposed bitmap. A null snapshot clears the picture.
			var oldImage = _pictureBox.Image;
			_pictureBox.Image = snapshot != null ? getFrameFragment(snapshot, EventSnapshot.GetObjectsBounds()) : null;
			oldImage?.Dispose();
			// For an ended event the status label keeps its current text and visibility.
			if (!EventSnapshot.IsEnded)
			{
				_labelStatus.Text = string.Empty;
				_labelStatus.Visible = false;
			}
		}

		public void DisableSnapshot()
		{
			_labelStatus.Text = StringResources.VideoFrame_DetectorEventEnded;
			_labelStatus.Visible = true;
		}

		/// <summary>
		///   Fomation of image fragment of the rectangle with objects corresponding <paramref name="objectsBounds" />
		/// </summary>
		/// <param name="frameImage">Image of a detected frame</param>
		/// <param name="objectsBounds">Bounds of detection objects</param>
		/// <returns> Bitmap of a detected fragment with all detection objects</returns>
		private Bitmap getFrameFragment(Bitmap frameImage, IEnumerable<RectangleF> objectsBounds)
		{
			try
			{
				Rectangle absoluteFragmentBounds = VideoDetectionHelper.CalculateFragmentBounds(frameImage.Size, _pictureBox.Size, objectsBounds);
				// An empty fragment leaves nothing to crop, so the picture is cleared.
				if (absoluteFragmentBounds == Rectangle.Empty)
					return null;

				var controlSize = _pictureBox.Size;
				// For example, a 232x174 fragment in a 116x87 picture box gives a scale of 0.5 on
				// both axes.
				var scaleX = controlSize.Width / (float)absoluteFragmentBounds.Width;
				var scaleY = controlSize.Height / (float)absoluteFragmentBounds.Height;
				var result = new Bitmap(controlSize.Width, controlSize.Height);
				using (var graph = Graphics.FromImage(result))
				{
					graph.DrawImage(frameImage, new Rectangle(0, 0, controlSize.Width, controlSize.Height),
										absoluteFragmentBounds, GraphicsUnit.Pixel);
					objectsBounds.ForEach(objectBounds =>
					{
						// Object bounds are fractions of the frame. A left of 0.5 on a 640-wide
						// frame is pixel 320, and with a fragment left of 200 and a scale of 0.5
						// it lands at x 60.
						float left = (objectBounds.Left * frameImage.Width - absoluteFragmentBounds.Left) * scaleX;
						float top = (objectBounds.Top * frameImage.Height - absoluteFragmentBounds.Top) * scaleY;
						float right = (objectBounds.Right * frameImage.Width - absoluteFragmentBounds.Left) * scaleX;
						float bottom = (objectBounds.Bottom * frameImage.Height - absoluteFragmentBounds.Top) * scaleY;
						// A box is skipped if its left, top or right edge falls before the
						// fragment origin.
						if (left >= 0 && top >= 0 && right >= 0 && bottom > 0)
							graph.DrawRectangle(_fragmentPen, left, top, right - left, bottom - top);
					});

					return result;
				}
			}
			#region Handle exception

			catch (Exception ex)
			{
				// Any failure is logged and yields null, which leaves the picture box empty.
				Log.Error(ex, "Exception trying fragment forming.");
			}
			return null;

			#endregion
		}

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				components?.Dispose();
				EventSnapshot.FrameImage?.Dispose();
				EventSnapshot.ImageSubscription?.Dispose();
				_pictureBox.Image?.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._labelTime = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
			this._pictureBox = new System.Windows.Forms.PictureBox();
			this._labelStatus = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
			((System.ComponentModel.ISupportInitialize)(this._pictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// _labelTime
			// 
			this._labelTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._labelTime.BackColor = System.Drawing.Color.Transparent;
			this._labelTime.ForeColor = System.Drawing.Color.White;
			this._labelTime.Location = new System.Drawing.Point(0, 91);
			this._labelTime.Name = "_labelTime";
			this._labelTime.Size = new System.Drawing.Size(120, 20);
			this._labelTime.TabIndex = 1;
			this._labelTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// _pictureBox
			// 
			this._pictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._pictureBox.BackColor = System.Drawing.Color.Transparent;
			this._pictureBox.Location = new System.Drawing.Point(2, 2);
			this._pictureBox.Margin = new System.Windows.Forms.Padding(0);
			this._pictureBox.Name = "_pictureBox";
			this._pictureBox.Size = new System.Drawing.Size(116, 87);
			this._pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this._pictureBox.TabIndex = 0;
			this._pictureBox.TabStop = false;
			// 
			// _labelStatus
			// 
			this._labelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._labelStatus.BackColor = System.Drawing.Color.Transparent;
			this._labelStatus.ForeColor = System.Drawing.Color.White;
			this._labelStatus.Location = new System.Drawing.Point(0, 70);
			this._labelStatus.Name = "_labelStatus";
			this._labelStatus.Size = new System.Drawing.Size(120, 20);
			this._labelStatus.TabIndex = 1;
			this._labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// DetectorEventSnapshotControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
			this.Controls.Add(this._labelTime);
			this.Controls.Add(this._labelStatus);
			this.Controls.Add(this._pictureBox);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "DetectorEventSnapshotControl";
			this.Size = new System.Drawing.Size(120, 110);
			((System.ComponentModel.ISupportInitialize)(this._pictureBox)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
