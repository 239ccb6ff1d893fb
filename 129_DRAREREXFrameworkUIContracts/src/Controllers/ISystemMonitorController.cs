/*
 * Declares screen lookups and rectangle conversions that return ScreenEx values or bounds. Because
 * the interface extends IDisposable, callers that hold an instance must dispose it. Bounds lookups
 * accept both integer and float rectangles.
 */
using DRAREREX.Framework.Utility.SystemMonitor;
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.Controllers
{
    public interface ISystemMonitorController : IDisposable
    {
        ScreenEx[] GetScreens();
        ScreenEx GetPrimaryMonitor();
        ScreenEx GetScreenById(string screenId);
        ScreenEx FindScreenForBounds(Rectangle bounds);
        ScreenEx FindScreenForBounds(RectangleF bounds);
        Rectangle GetTotalScreensBounds();
        RectangleF GetRelativeBounds(Rectangle screenBounds, Rectangle formBounds);
        Rectangle GetAbsoluteBounds(Rectangle screenBounds, RectangleF formBounds);
        RectangleF GetRelativeScreenBounds(Rectangle totalBounds, Rectangle rectangle);
    }
}
