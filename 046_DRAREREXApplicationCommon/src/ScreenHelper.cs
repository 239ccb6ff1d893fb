using System.Linq;
using System.Windows.Forms;

namespace DRAREREX.Application.Common
{
    /// <summary>
    /// Finds a screen by the id a form arrangement keeps for it (the screen's device name).
    /// </summary>
    public static class ScreenHelper
    {
        /// <summary>
        /// Returns the screen with the given device name, or null when no such screen is attached.
        /// </summary>
        public static Screen GetScreenById(string screenId)
        {
            return Screen.AllScreens.FirstOrDefault(screen => screen.DeviceName == screenId);
        }
    }
}
