/*
 * Supplies the two fill steps of a progress-bar drawing template: the whole control area is filled
 * light gray and the progress area green. Both steps use brushes that are created once with the
 * drawer and released in Dispose.
 */
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ColorProgressBar;

namespace DRAREREX.Framework.UI.WinFormControls.ColorProgressBar
{
    internal sealed class DefaultDrawer : DrawerTemplate
    {
        private readonly Brush _progressBrush = new SolidBrush(Color.Green);
        private readonly Brush _backgroundBrush = new SolidBrush(Color.LightGray);

        protected override void DrawProgressArea(Graphics graphics, IColorProgressBar progressBar)
        {
            Guard.ArgumentNotNull(progressBar, "progressBar");
            graphics.FillRectangle(_progressBrush, progressBar.GetProgressArea());
        }

        protected override void DrawBackground(Graphics graphics, IColorProgressBar progressBar)
        {
            Guard.ArgumentNotNull(progressBar, "progressBar");
            graphics.FillRectangle(_backgroundBrush, progressBar.GetControlArea());
        }

        /// <summary>
        /// Both brushes are released here, so any draw call made after Dispose would work with
        /// disposed brushes.
        /// </summary>
        public override void Dispose()
        {
            _progressBrush.Dispose();
            _backgroundBrush.Dispose();
        }
    }
}
