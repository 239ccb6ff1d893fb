using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.Utility.SystemMonitor;

namespace DRAREREX.Framework.UI.Controllers
{
    /// <summary>
    /// The screen controller of a program without windows of its own (CmdTool): it knows the primary
    /// monitor only, and every screen question is answered with it.
    /// </summary>
    public class PrimaryMonitorController : ISystemMonitorController
    {
        public ScreenEx[] GetScreens() => new[] { GetPrimaryMonitor() };

        public ScreenEx GetPrimaryMonitor() => new ScreenEx(Screen.PrimaryScreen);

        public ScreenEx GetScreenById(string screenId)
        {
            var primary = GetPrimaryMonitor();
            return primary.DeviceName == screenId ? primary : null;
        }

        public ScreenEx FindScreenForBounds(Rectangle bounds) => GetPrimaryMonitor();

        public ScreenEx FindScreenForBounds(RectangleF bounds) => GetPrimaryMonitor();

        public Rectangle GetTotalScreensBounds() => GetPrimaryMonitor().Bounds;

        /// <summary>
        /// The form's bounds as fractions of the screen, the whole screen being (0,0)-(1,1).
        /// </summary>
        public RectangleF GetRelativeBounds(Rectangle screenBounds, Rectangle formBounds)
        {
            return new RectangleF(
                (float)(formBounds.X - screenBounds.X) / screenBounds.Width,
                (float)(formBounds.Y - screenBounds.Y) / screenBounds.Height,
                (float)formBounds.Width / screenBounds.Width,
                (float)formBounds.Height / screenBounds.Height);
        }

        public Rectangle GetAbsoluteBounds(Rectangle screenBounds, RectangleF formBounds)
        {
            return new Rectangle(
                screenBounds.X + (int)Math.Round(formBounds.X * screenBounds.Width),
                screenBounds.Y + (int)Math.Round(formBounds.Y * screenBounds.Height),
                (int)Math.Round(formBounds.Width * screenBounds.Width),
                (int)Math.Round(formBounds.Height * screenBounds.Height));
        }

        public RectangleF GetRelativeScreenBounds(Rectangle totalBounds, Rectangle rectangle) => GetRelativeBounds(totalBounds, rectangle);

        public void Dispose()
        {
        }
    }
}
