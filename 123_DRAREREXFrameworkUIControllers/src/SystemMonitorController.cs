using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.Utility.SystemMonitor;

namespace DRAREREX.Framework.UI.Controllers
{
    /// <summary>
    /// The screens of the machine, as the system reports them; a program may wait for late screens by overriding
    /// <see cref="GetSystemScreens"/>.
    /// </summary>
    public class SystemMonitorController : ISystemMonitorController
    {
        protected static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<SystemMonitorController>();

        protected virtual Screen[] GetSystemScreens() => Screen.AllScreens;

        public ScreenEx[] GetScreens() => GetSystemScreens().Select(screen => new ScreenEx(screen)).ToArray();

        public ScreenEx GetPrimaryMonitor() => GetScreens().FirstOrDefault(screen => screen.Primary) ?? new ScreenEx(Screen.PrimaryScreen);

        public ScreenEx GetScreenById(string screenId) => GetScreens().FirstOrDefault(screen => screen.DeviceName == screenId);

        public ScreenEx FindScreenForBounds(Rectangle bounds)
        {
            // The screen holding the largest part of the bounds, else the primary one.
            return GetScreens()
                .Select(screen => new { screen, area = Rectangle.Intersect(screen.Bounds, bounds) })
                .Where(x => x.area.Width > 0 && x.area.Height > 0)
                .OrderByDescending(x => x.area.Width * x.area.Height)
                .Select(x => x.screen)
                .FirstOrDefault() ?? GetPrimaryMonitor();
        }

        public ScreenEx FindScreenForBounds(RectangleF bounds) => FindScreenForBounds(Rectangle.Round(bounds));

        public Rectangle GetTotalScreensBounds() => GetScreens().Select(screen => screen.Bounds).Aggregate(Rectangle.Union);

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
