/*
 * Declares a snapshot view that takes bitmap content together with the source's size. It tracks
 * whether it is active and whether its connection is broken, and can release content or run an
 * animation step.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    using System;
    using System.Drawing;

    public interface IDeviceSnapshot : IWinFormsControl
    {
        bool IsConnectionBroken { get; set; }

        Size ViewportSize { get; }

        bool IsActive { get; set; }
        
        event EventHandler ActiveChanged;

        bool ProcessContentUpdate(Bitmap contentImage, Size sourceSize);

        void ReleaseContent();

        void ProcessAnimation();
    }
}
