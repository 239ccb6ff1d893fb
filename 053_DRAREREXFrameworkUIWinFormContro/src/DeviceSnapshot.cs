using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.WinFormControls
{
    /// <summary>
    /// A still picture of a camera (053 CameraToArchiveBindingEditor, filled by 111's CameraPreviewManager): the
    /// last frame taken, scaled to fit; while none has come, a row of dots runs; a broken connection is written
    /// out instead.
    /// </summary>
    public class DeviceSnapshot : Control, IDeviceSnapshot
    {
        private const int DOT_COUNT = 8;
        private const int DOT_SIZE = 4;

        private Bitmap _content;
        private bool _isConnectionBroken;
        private bool _isActive = true;
        private int _animationStep;

        public DeviceSnapshot()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public event EventHandler ActiveChanged;

        public Control Control => this;

        public bool IsConnectionBroken
        {
            get { return _isConnectionBroken; }
            set
            {
                _isConnectionBroken = value;
                Invalidate();
            }
        }

        public Size ViewportSize => ClientSize;

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                if (_isActive == value)
                    return;
                _isActive = value;
                ActiveChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A frame is taken only while the control has room to show it; it is kept scaled to the viewport.
        /// </summary>
        public bool ProcessContentUpdate(Bitmap contentImage, Size sourceSize)
        {
            if (contentImage == null || ClientSize.Width <= 0 || ClientSize.Height <= 0)
                return false;

            var scale = Math.Min((float)ClientSize.Width / sourceSize.Width, (float)ClientSize.Height / sourceSize.Height);
            var size = new Size(Math.Max(1, (int)(sourceSize.Width * scale)), Math.Max(1, (int)(sourceSize.Height * scale)));
            _content?.Dispose();
            _content = new Bitmap(contentImage, size);
            Invalidate();
            return true;
        }

        public void ReleaseContent()
        {
            _content?.Dispose();
            _content = null;
            Invalidate();
        }

        /// <summary>
        /// Moves the waiting dots on while no frame is shown.
        /// </summary>
        public void ProcessAnimation()
        {
            if (_content != null || _isConnectionBroken)
                return;
            _animationStep = (_animationStep + 1) % DOT_COUNT;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var bounds = ClientRectangle;
            if (_content != null)
            {
                e.Graphics.DrawImage(_content, bounds.Left + (bounds.Width - _content.Width) / 2, bounds.Top + (bounds.Height - _content.Height) / 2);
            }
            else if (_isConnectionBroken)
            {
                TextRenderer.DrawText(e.Graphics, StringResources.VideoFrame_ConnectionBroken, Font, bounds, ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            }
            else
            {
                var left = bounds.Left + (bounds.Width - DOT_COUNT * DOT_SIZE * 2) / 2;
                var top = bounds.Top + (bounds.Height - DOT_SIZE) / 2;
                for (var i = 0; i < DOT_COUNT; i++)
                {
                    using (var brush = new SolidBrush(i == _animationStep ? ForeColor : Color.FromArgb(80, ForeColor)))
                        e.Graphics.FillEllipse(brush, left + i * DOT_SIZE * 2, top, DOT_SIZE, DOT_SIZE);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _content?.Dispose();
            base.Dispose(disposing);
        }
    }
}
