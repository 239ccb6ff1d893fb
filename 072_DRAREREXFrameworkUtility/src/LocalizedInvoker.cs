using System.Globalization;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Runs work on a pool thread with the UI culture of the thread that started it, so text the
    /// work localizes comes out in the user's language.
    /// </summary>
    public class LocalizedInvoker
    {
        /// <summary>
        /// Gives the calling thread the culture; a null culture leaves the thread's own.
        /// </summary>
        public static void SetUICulture(CultureInfo uiCulture)
        {
            if (uiCulture != null)
            {
                Thread.CurrentThread.CurrentUICulture = uiCulture;
            }
        }

        /// <summary>
        /// Queues the method and returns at once.
        /// </summary>
        public void BeginInvoke(Delegate method, params object[] args)
        {
            var uiCulture = Thread.CurrentThread.CurrentUICulture;
            ThreadPool.QueueUserWorkItem(_ =>
            {
                SetUICulture(uiCulture);
                method.DynamicInvoke(args);
            });
        }
    }
}
