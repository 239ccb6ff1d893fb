using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.CustomScrollBar.CustomScrollBarController
{
    /// <summary>
    /// Keeps a <see cref="CustomScrollBar"/> in step with the control it scrolls: the subclass subscribes to the
    /// control's events and copies its scroll state into the bar; while it copies, the bar's own changes are ignored.
    /// </summary>
    public abstract class BaseCustomScrollBarController<T> where T : Control
    {
        protected BaseCustomScrollBarController(CustomScrollBar scrollBar, T control, bool vertical)
        {
            ScrollBar = scrollBar;
            Control = control;
            Vertical = vertical;
        }

        protected CustomScrollBar ScrollBar { get; }

        protected T Control { get; }

        protected bool Vertical { get; }

        /// <summary>
        /// Above zero while the bar's values are being copied from the control.
        /// </summary>
        protected int IgnoreScrollbarChange { get; private set; }

        protected void BeginIgnoreScrollbarChangeEvents() => IgnoreScrollbarChange++;

        protected void EndIgnoreScrollbarChangeEvents() => IgnoreScrollbarChange--;

        protected abstract void SubscribeEvents();

        protected abstract void UpdateScrollbar();
    }
}
