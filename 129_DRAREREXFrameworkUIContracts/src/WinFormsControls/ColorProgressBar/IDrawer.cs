using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ColorProgressBar
{
    /// <summary>
    /// Paints a colour progress bar with the colours of its progress and free areas.
    /// </summary>
    public interface IDrawer : IDisposable
    {
        DrawerColors ProgressAreaColor { get; }

        DrawerColors FillSpaceAreaColor { get; }

        void Draw(Graphics graphics, IColorProgressBar progressBar);
    }
}
