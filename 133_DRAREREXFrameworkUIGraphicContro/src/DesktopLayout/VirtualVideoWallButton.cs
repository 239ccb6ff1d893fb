/*
 * Draws a small picture of a video wall's monitor arrangement and uses it as the button's normal
 * image. The picture is redrawn when a skin is applied and when a wall is assigned, and the
 * previous bitmap is disposed each time. Each monitor's bounds are turned into fractions of the
 * wall's total bounds, then scaled into an area that keeps the wall's aspect ratio. Active
 * monitors get their own background and outline colour, and the main-form monitor also gets an
 * icon. Selection is stored as the Checked button state.
 */
using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.GraphicControls.DesktopLayout
{
    public class VirtualVideoWallButton : CompositeBackgroundButton, IVirtualVideoWallButton
    {
        private IVideoWallVirtualDesktop _videoWallDesktop;
        private ISystemMonitorController _systemMonitor;
        /// <summary>
        /// Resolved from the service locator on first use and cached in the field after that.
        /// </summary>
        private ISystemMonitorController systemMonitor => _systemMonitor ?? (_systemMonitor = ServiceLocator.GetInstance<ISystemMonitorController>());

        public VirtualVideoWallButton(string skinId, IUIControlsFactory factory,
            IImageButtonRenderer renderer)
            : base(skinId, factory, renderer)
        {
            // Width has an 80-pixel floor; the height matches the top panel height constant.
            MinimumSize = new Size(80, GlobalConsts.TOPPANEL_HEIGHT);
        }

        public Rectangle VideoWallImageBounds { get; set; }

        public Bitmap ActiveMonitorBackground { get; set; }

        public Bitmap InactiveMonitorBackground { get; set; }

        public Bitmap MainMonitorIcon { get; set; }

        public event EventHandler Selected;

        /// <summary>
        /// Maps the selection interface's event onto the button's own StateChanged event.
        /// </summary>
        event EventHandler ISelectableItem.StateChanged
        {
            add => StateChanged += value;
            remove => StateChanged -= value;
        }

        public bool IsSelected
        {
            get => IsChecked;
            set
            {
                // Returning early when nothing changes means Selected is raised only on a real
                // switch from unselected to selected.
                if (IsSelected == value)
                {
                    return;
                }

                if (value)
                {
                    State |= ButtonState.Checked;
                    CallHelper.Call(this, Selected);
                }
                else
                {
                    State &= ~ButtonState.Checked;
                }
            }
        }

        public override void Dispose()
        {
            // The generated bitmap belongs to this button, so it is released before base disposal.
            deleteVideoWallLayoutImage();

            base.Dispose();
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();

            updateVideoWallLayoutImage();
        }

        public void SetVideoWallDesktop(IVideoWallVirtualDesktop videoWallDesktop)
        {
            _videoWallDesktop = videoWallDesktop;
            updateVideoWallLayoutImage();
        }

        private void updateVideoWallLayoutImage()
        {
            // The old image is disposed before the new one is assigned, so repeated updates do not
            // leave bitmaps alive.
            deleteVideoWallLayoutImage();
            ImageButtonStyle.NormalImage = getNewVideoWallLayoutBitmap();
            Invalidate();
        }

        private Bitmap getNewVideoWallLayoutBitmap()
        {
            // Without usable image bounds, a 1x1 placeholder is returned so NormalImage is never
            // left null after an update.
            if (VideoWallImageBounds.Width == 0 || VideoWallImageBounds.Height == 0)
            {
                return new Bitmap(1, 1);
            }

            var bitmap = new Bitmap(VideoWallImageBounds.Size.Width, VideoWallImageBounds.Size.Height);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                var totalVideoWallBounds = _videoWallDesktop.TotalBounds;
                // The wall's total size gives an aspect ratio, which VideoHelper applies to the
                // image bounds. LayoutUtils then places the resulting size inside those bounds,
                // which gives the rectangle the monitors are drawn into.
                var resizedImagedSize = VideoHelper.CorrectVideoSize(VideoWallImageBounds.Size,
                    VideoHelper.GetAspectRatio(totalVideoWallBounds.Size));
                var imageDrawingRectangle = LayoutUtils.CalculateImageRectangle(new Rectangle(Point.Empty, VideoWallImageBounds.Size), resizedImagedSize,
                    ImageLayoutType.Stretch, true);

                drawBitmap(graphics, imageDrawingRectangle, totalVideoWallBounds);
                return bitmap;
            }
        }

        private void drawBitmap(Graphics graphics, Rectangle imageBounds, Rectangle totalBounds)
        {
            var defaultRectanglePen = new Pen(Color.FromArgb(190, 212, 239));
            var mainFormRectanglePen = new Pen(Color.FromArgb(255, 127, 0));
            foreach (var monitor in _videoWallDesktop.Monitors)
            {
                // Relative bounds are fractions of the wall, which are multiplied by the drawing
                // area's size. For example, a monitor starting halfway across a 200-pixel-wide
                // area has imageLeft 0.5 × 200 = 100, which is then offset by the area's left
                // edge.
                var monitorImageCoordinatesF = systemMonitor.GetRelativeScreenBounds(totalBounds, monitor.VideoWallBounds);
                
                var imageLeft = monitorImageCoordinatesF.Left * imageBounds.Size.Width;
                var imageTop = monitorImageCoordinatesF.Top * imageBounds.Size.Height;
                var imageRight = monitorImageCoordinatesF.Right * imageBounds.Size.Width;
                var imageBottom = monitorImageCoordinatesF.Bottom * imageBounds.Size.Height;
                
                var currentRectanglePen = defaultRectanglePen;
                var monitorImageWidth = imageRight - imageLeft;
                var monitorImageHeight = imageBottom - imageTop;
                var left = imageLeft + imageBounds.Left;
                var top = imageTop + imageBounds.Top;
                if (monitor.IsActive)
                {
                    // Width and height are reduced by one so the outline drawn later, which covers
                    // width+1 pixels, stays inside the monitor's cell.
                    graphics.DrawImage(ActiveMonitorBackground, left, top,
                            monitorImageWidth - 1, monitorImageHeight - 1);
                    currentRectanglePen = mainFormRectanglePen;
                }
                else
                {
                    graphics.DrawImage(InactiveMonitorBackground, left, top,
                            monitorImageWidth - 1, monitorImageHeight - 1);
                }

                if (monitor.IsMainForm)
                {
                    // The icon sits inside a one-pixel border and is shrunk only along a dimension
                    // that does not fit the inner area. For example, a 32x32 icon in a 30x50 cell
                    // has an inner width of 28, so it is drawn at 28x32. An icon that fits in both
                    // dimensions is drawn at its natural size.
                    if ((MainMonitorIcon.Width > monitorImageWidth - 2)
                        && (MainMonitorIcon.Height > monitorImageHeight - 2))
                    {
                        graphics.DrawImage(MainMonitorIcon, left + 1, top + 1,
                            monitorImageWidth - 2, monitorImageHeight - 2);
                    }
                    else if (MainMonitorIcon.Width > monitorImageWidth - 2)
                    {
                        graphics.DrawImage(MainMonitorIcon, left + 1, top + 1,
                            monitorImageWidth - 2,
                            MainMonitorIcon.Height);
                    }
                    else if (MainMonitorIcon.Height > monitorImageHeight - 2)
                    {
                        graphics.DrawImage(MainMonitorIcon, left + 1, top + 1,
                            MainMonitorIcon.Width,
                            monitorImageHeight - 2);
                    }
                    else
                    {
                        graphics.DrawImage(MainMonitorIcon, left + 1, top + 1);
                    }
                }

                // The outline is drawn last so it sits on top of the background and icon. It uses
                // orange for active monitors and light blue for the rest.
                graphics.DrawRectangle(currentRectanglePen, left, top,
                    monitorImageWidth - 1, monitorImageHeight - 1);
            }

            // Both pens are created once per redraw and shared by every monitor, so they are
            // disposed only after the loop.
            mainFormRectanglePen.Dispose();
            defaultRectanglePen.Dispose();
        }

        private void deleteVideoWallLayoutImage()
        {
            // Setting the image to null after disposal keeps a later call, such as a second
            // Dispose, from touching a disposed bitmap.
            if (ImageButtonStyle.NormalImage != null)
            {
                ImageButtonStyle.NormalImage.Dispose();
                ImageButtonStyle.NormalImage = null;
            }
        }
    }
}
