/*
 * Paints a disk-usage bar. The control area is split horizontally into a free-space strip on the
 * left, filled with the system control colour, and a fill-space strip on the right, painted with a
 * gradient. The progress area is painted with its own gradient. The free-space percentage is fixed
 * at construction, and both strips come from the same width calculation, so the fill strip starts
 * at the x where the free strip ends.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ColorProgressBar;

namespace DRAREREX.Framework.UI.WinFormControls.ArchiveCreationWizardView.DiskSpaceSlider
{
    public class DiskSpaceDrawer : DrawerTemplate
    {
        /// <summary>
        /// Percentage of the control width given to free space; 0 means the fill strip covers the
        /// whole control area.
        /// </summary>
        private readonly byte _freeSpace = 0;

        public DiskSpaceDrawer(byte freeSpaceInPercent,DrawerColors progressAreaColor, DrawerColors fillSpaceAreaColor)
            : base(progressAreaColor, fillSpaceAreaColor)
        {
            _freeSpace = freeSpaceInPercent;
        }
        protected override void DrawProgressArea(Graphics graphics, IColorProgressBar progressBar)
        {
            Guard.ArgumentNotNull(progressBar, "progressBar");

            // Returning on an empty area avoids building a gradient brush from a zero-sized
            // rectangle, which GDI+ rejects.
            if (progressBar.GetProgressArea() == Rectangle.Empty)
            {
                return;
            }

            using (
                Brush forpground = new LinearGradientBrush(progressBar.GetProgressArea(),
                                                           ProgressAreaColor.GradientColorFrom,
                                                           ProgressAreaColor.GradientColorTo,
                                                           ProgressAreaColor.Gradient))
            {
                graphics.FillRectangle(forpground, progressBar.GetProgressArea());
            }
        }
        protected override void DrawBackground(Graphics graphics, IColorProgressBar progressBar)
        {
            Guard.ArgumentNotNull(progressBar, "progressBar");
            
            if (progressBar.GetControlArea() == Rectangle.Empty)
            {
                return;
            }
            // The free strip is drawn first, then the fill strip beside it.
            drawFreeSpaceOfDisk(graphics,progressBar.GetControlArea());
            drawFillSpaceOfDisk(graphics,progressBar.GetControlArea());
            
        }
        private void drawFreeSpaceOfDisk(Graphics graphics,Rectangle controlArea)
        {
            Rectangle freeSpaceArea = getFreeSpaceArea(controlArea);
            if(freeSpaceArea == Rectangle.Empty)
            {
                return;
            }
            using (Brush backGround = new SolidBrush(SystemColors.Control))
            {
                 graphics.FillRectangle(backGround, freeSpaceArea);
            }
        }
        private void drawFillSpaceOfDisk(Graphics graphics,Rectangle controlArea)
        {
            Rectangle fillSpaceArea = getFillSpaceArea(controlArea);

            if (fillSpaceArea == Rectangle.Empty)
            {
                return;
            }

            using (
               Brush fillSpaceBrush = new LinearGradientBrush(fillSpaceArea, FillSpaceAreaColor.GradientColorFrom, FillSpaceAreaColor.GradientColorTo,FillSpaceAreaColor.Gradient))
            {
                graphics.FillRectangle(fillSpaceBrush, fillSpaceArea);
            }
        }

        private int getFreeSpaceWidth(Rectangle controlArea)
        {
            // Dividing by 100.0 keeps the fraction in floating point before the cast truncates.
            // For example, width 199 at 33% gives 65.67, so the strip is 65 pixels.
            return (int)(controlArea.Width * (_freeSpace / 100.0));
        }

        private Rectangle getFreeSpaceArea(Rectangle controlArea)
        {
            int freeSpaceWidth = getFreeSpaceWidth(controlArea);
            // A zero width or height yields Rectangle.Empty, so the caller draws nothing.
            if (freeSpaceWidth == 0 || controlArea.Height == 0)
            {
                return Rectangle.Empty;
            }
            return new Rectangle(0, 0, freeSpaceWidth, controlArea.Height);
        }
        private Rectangle getFillSpaceArea(Rectangle controlArea)
        {
            // With no free space, the whole control area, including its offset, is returned
            // unchanged.
            if (_freeSpace <= 0)
            {
                return controlArea;
            }
            int freeSpaceWidth = getFreeSpaceWidth(controlArea);

            // The fill strip takes the remaining width and starts where the free strip ends. For
            // example, width 200 at 25% gives a free strip of 50 and a fill strip of 150 starting
            // at x 50.
            int fillSpaceWidth = controlArea.Width - freeSpaceWidth;
            // An empty result makes drawFillSpaceOfDisk skip creating the brush, as happens at
            // 100% free space.
            if (fillSpaceWidth == 0 || controlArea.Height == 0)
            {
                return Rectangle.Empty;
            }

            return new Rectangle(freeSpaceWidth, 0, fillSpaceWidth, controlArea.Height);
        }
    }
}
