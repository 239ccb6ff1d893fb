/*
 * Wraps one control in a tool-strip drop-down so it can pop up next to another control. The
 * drop-down is sized to the content and copies the content's Region, both on construction and
 * before each opening, so shaped content clips the pop-up too. The container owns the content:
 * disposing either one disposes the other. Show places the pop-up below an area and pulls it back
 * inside the screen's working area.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls
{
	/// <summary>
	/// Represents a window that is a pop-up dialog box.
	/// </summary>
	public sealed class PopUpContainer : ToolStripDropDown
	{
	    private readonly IContainer               _components;
		private readonly ToolStripControlHost     _toolStripControlHost;
	    
	    /// <summary>
		/// Constructor.
		/// </summary>
        /// <param name="content">Cointainer content.</param>
        public PopUpContainer(Control content)
		{
           Content = Guard.ArgumentNotNull(content, "content");

            _components = new Container();
		    _toolStripControlHost = new ToolStripControlHost(content);

			this.DoubleBuffered = true;

            // Zero padding and margins on both the drop-down and its host keep the drop-down
            // exactly the size of the content.
            this.Padding = Margin = _toolStripControlHost.Padding = _toolStripControlHost.Margin = Padding.Empty;
            this.Size = content.Size;

            this.TabStop = content.TabStop = true;

            content.Location = Point.Empty;
			Items.Add(_toolStripControlHost);

            content.Disposed += content_Disposed;

            updateRegion();
		}
        
        void content_Disposed(object sender, EventArgs e)
        {
            Dispose(true);
        }
        
        
        /// <summary>
        /// Cointainer content.
        /// </summary>
        public Control                            Content { get; private set; }

        /// <summary>
		/// Displays the pop-up control in the specified position.
		/// </summary>
		/// <param name="control">A <see cref="Control"/> the pop-up is relative to.</param>
		/// <param name="area"><see cref="Rectangle"/> the pop-up area is relative to.</param>
		public void Show(Control control, Rectangle area)
		{
		    Guard.ArgumentNotNull(control, "control");

            // The anchor is the area's bottom-left corner, converted to screen coordinates so it
            // can be compared with the working area.
            var showPoint = control.PointToScreen(new Point(area.Left, area.Top + area.Height));

            Rectangle screenRect = Screen.FromControl(control).WorkingArea;
			
			// If the pop-up would overflow the right edge, it moves left until its right side
			// meets the working area's right side.
			if(showPoint.X + Size.Width > screenRect.Left + screenRect.Width)
			{
				showPoint.X = screenRect.Left + screenRect.Width - Size.Width;
			}

            // If it would overflow the bottom, it flips above the area. Example: an area at screen
            // top 500 with height 20 gives Y 520; a 300-high pop-up past a bottom of 768 then
            // starts at 520 - 320 = 200 and ends at the area top.
            if (showPoint.Y + Size.Height > screenRect.Top + screenRect.Height)
            {
                showPoint.Y = showPoint.Y - (Size.Height + area.Height);
            }
		
            showPoint = control.PointToClient(showPoint);
			Show(control, showPoint);
		}

        /// <summary>
        /// Displays the pop-up control inside the existing control.
        /// </summary>
        /// <param name="control">A <see cref="Control"/> the pop-up is relative to.</param>
        public void Show(Control control)
        {
            Guard.ArgumentNotNull(control, "control");
            Show(control, control.ClientRectangle);
        }
        
        protected override bool ProcessDialogKey(Keys keyData)
		{
            // Every Alt combination is reported as handled, so it never reaches the base handling.
            if((keyData & Keys.Alt) == Keys.Alt) return true;
            
			bool result = base.ProcessDialogKey(keyData);
			// Tab keys the base leaves unhandled move focus among the content's children, wrapping
			// around, and the Shift bit reverses the direction. The method still returns the base
			// result.
			if(!result)
			{
				if(keyData == Keys.Tab || keyData == (Keys.Tab | Keys.Back | Keys.Shift))
				{
                    bool forword = (keyData & Keys.Shift) == Keys.Shift;
                    Content.SelectNextControl(Content, !forword, true, true, true);
				}
			}

			return result;
		}

        protected override void OnOpening(CancelEventArgs e)
        {
            if(Content.IsDisposed || Content.Disposing)
            {
                e.Cancel = true;
                return;
            }

            // The region is refreshed here because the content's Region may have changed since the
            // previous opening.
            updateRegion();

            base.OnOpening(e);
        }
        
        protected override void OnOpened(EventArgs e)
        {
            Content.Focus();
            base.OnOpened(e);
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_components != null)
                {
                    _components.Dispose();
                }

                if (Content != null)
                {
                    Content.Dispose();
                    Content = null;
                }
            }
            
            base.Dispose(disposing);
        }

		#region Helpers

        private void updateRegion()
        {
            // The previous clone belongs to this container, so it is disposed before being
            // replaced. Content without a region leaves the pop-up unclipped.
            if(Region != null)
            {
                Region.Dispose();
                Region = null;
            }

            if (Content.Region != null)
            {
                Region = Content.Region.Clone();
            }
        }
        
	    #endregion
	}
}
