/*
 * Shows one detection event as a small tile with the event time, a status line and a picture of
 * the part of a frame around the detected objects. The constructor shows a loading status. When a
 * frame arrives, ShowSnapshot marks the object rectangles on it, cuts out the fragment and shows
 * it. DisableSnapshot switches the status to an ended message. Dispose also frees the event's
 * frame image and the displayed fragment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog
{
  /// <summary>
  /// The control is indented to show information about some detection
  /// event and to update a detection fragment image when a new frame arrived.
  /// </summary>
  public class DetectorEventInfoControl : UserControl
  {
    public const string NAME = "DetectorEventInfoControl";

    public DetectorEventInfo EventInfo { get; private set; }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="eventInfo">Event information, which will displayed by the control.</param>
    public DetectorEventInfoControl(DetectorEventInfo eventInfo)
    {
      // Fails at once on a null event, so the later EventInfo accesses need no null checks.
      Guard.ArgumentNotNull(eventInfo, "eventInfo");

      EventInfo = eventInfo;

      InitializeComponent();

      // The time text is fixed here; only the picture and the status line change later.
      _labelTime.Text = eventInfo.EventTime.ToLongTimeString();
      _labelStatus.AutoEllipsis = true;
      _labelStatus.Text = StringResources.DetectorEventInfoControl_SnapshotLoadingStatus;

      Name = NAME;
    }

    /// <summary>
    /// Updates the image of the control to display the new
    /// fragment from the frame image passed in the parameter.
    /// </summary>
    /// <param name="snapshot">Event window dump image.</param>
    public void ShowSnapshot(Bitmap snapshot)
    {
      // The old image is kept and disposed only after the new one is assigned, so the picture box
      // never shows a disposed bitmap.
      var oldImage = _pictureBox.Image;
      // A null snapshot clears the picture, and the status line is still hidden.
      _pictureBox.Image = snapshot == null
                            ? null
                            : getFrameFragment(snapshot, EventInfo.ObjectsBounds);
      if (oldImage != null)
        oldImage.Dispose();
      _labelStatus.Text = string.Empty;
      _labelStatus.Visible = false;
    }

    /// <summary>
    /// Deactivates the control.
    /// </summary>
    public void DisableSnapshot()
    {
      _labelStatus.Text = StringResources.VideoFrame_DetectorEventEnded;
      _labelStatus.Visible = true;
    }

    /// <summary>
    /// Draws the fragment of the frame (depending on the fragment area and the control size).
    /// </summary>
    /// <param name="frameImage">Frame image from which you want to cut fragment.</param>
    /// <param name="objectsBounds">The blocks boundaries (expressed in percentages relative to the frame).</param>
    private Bitmap getFrameFragment(Bitmap frameImage, IEnumerable<RectangleF> objectsBounds)
    {
      try
      {
        Rectangle fragmentBounds =
            VideoDetectionHelper.CalculateFragmentBounds(
                frameImage.Size,
                _pictureBox.Size,
                objectsBounds);

        if (fragmentBounds == Rectangle.Empty)
          return null;

        // Draws the red rectangles on the passed frame itself, so the caller's bitmap is changed
        // as well.
        drawObjects(frameImage, objectsBounds);

        // Drawing the frame shifted by the negative fragment origin puts the fragment's top-left
        // corner at (0,0). For example, a fragment at (100,50) copies frame pixel (100,50) to
        // result pixel (0,0).
        var result = new Bitmap(fragmentBounds.Width, fragmentBounds.Height);
        using (var g = Graphics.FromImage(result))
        {
          g.DrawImageUnscaled(frameImage, -fragmentBounds.Left, -fragmentBounds.Top);
        }

        return result;
      }
      catch (Exception ex)
      {
        // Any failure here is logged and gives a null image, so ShowSnapshot then clears the
        // picture instead of throwing.
        Guard.RegisterException(ex, "Exception trying fragment forming.");
        return null;
      }
    }

    /// <summary>
    /// The bounds are fractions of the frame size. On a 640×480 frame, Left 0.25 and Right 0.5
    /// become x = 160 and a width of 160 pixels.
    /// </summary>
    private static void drawObjects(Bitmap frameImage, IEnumerable<RectangleF> objectsBounds)
    {
      // Does nothing when there are no bounds, so the frame is left unchanged.
      if (objectsBounds == null || !objectsBounds.Any())
        return;

      using (var g = Graphics.FromImage(frameImage))
      using (var redPen = new Pen(Color.Red))
      {
        foreach (var bounds in objectsBounds)
        {
          var left = bounds.Left * frameImage.Width;
          var top = bounds.Top * frameImage.Height;
          var right = bounds.Right * frameImage.Width;
          var bottom = bounds.Bottom * frameImage.Height;
          g.DrawRectangle(redPen, left, top, right - left, bottom - top);
        }
      }
    }

    #region IDisposable implementation

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();

      // The control disposes the event's frame image, so that image must not be used after the
      // control is disposed.
      if (disposing && EventInfo.FrameImage != null)
        EventInfo.FrameImage.Dispose();

      if (disposing && _pictureBox != null && _pictureBox.Image != null)
      {
        // The image is taken out of the picture box before it is disposed, so the box does not
        // keep a disposed bitmap.
        var image = _pictureBox.Image;
        _pictureBox.Image = null;
        image.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion

    #region Code created by designer

    private IContainer components;
    private Label _labelTime;
    private PictureBox _pictureBox;
    private Label _labelStatus;

    private void InitializeComponent()
    {
      _labelTime = new System.Windows.Forms.Label();
      _pictureBox = new System.Windows.Forms.PictureBox();
      _labelStatus = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(_pictureBox)).BeginInit();
      this.SuspendLayout();
      //
      // _labelTime
      //
      _labelTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right));
      _labelTime.BackColor = System.Drawing.Color.Transparent;
      _labelTime.ForeColor = System.Drawing.Color.White;
      _labelTime.Location = new System.Drawing.Point(0, 91);
      _labelTime.Name = "_labelTime";
      _labelTime.Size = new System.Drawing.Size(120, 20);
      _labelTime.TabIndex = 1;
      _labelTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      //
      // _pictureBox
      //
      _pictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      _pictureBox.BackColor = System.Drawing.Color.Transparent;
      _pictureBox.Location = new System.Drawing.Point(2, 2);
      _pictureBox.Margin = new System.Windows.Forms.Padding(0);
      _pictureBox.Name = "_pictureBox";
      _pictureBox.Size = new System.Drawing.Size(116, 87);
      _pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      _pictureBox.TabIndex = 0;
      _pictureBox.TabStop = false;
      //
      // _labelStatus
      //
      _labelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      _labelStatus.BackColor = System.Drawing.Color.Transparent;
      _labelStatus.ForeColor = System.Drawing.Color.White;
      _labelStatus.Location = new System.Drawing.Point(0, 70);
      _labelStatus.Name = "_labelStatus";
      _labelStatus.Size = new System.Drawing.Size(120, 20);
      _labelStatus.TabIndex = 1;
      _labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      //
      // DetectorEventInfoControl
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
      this.Controls.Add(_labelTime);
      this.Controls.Add(_labelStatus);
      this.Controls.Add(_pictureBox);
      this.Margin = new System.Windows.Forms.Padding(0);
      this.Name = NAME;
      this.Size = new System.Drawing.Size(120, 110);
      ((System.ComponentModel.ISupportInitialize)(_pictureBox)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
