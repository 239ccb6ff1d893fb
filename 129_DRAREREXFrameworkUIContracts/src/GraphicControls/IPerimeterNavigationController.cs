using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
    /// <summary>
    /// Controls navigation across a perimeter view; disposable, so the owner must dispose it when
    /// the view goes away.
    /// </summary>
    public interface IPerimeterNavigationController : IDisposable
    {
        /// <summary>
        /// Sets the navigation visibility.
        /// </summary>
        /// <param name="isVisible">if set to <c>true</c> [is visible].</param>
        void SetNavigationVisibility(bool isVisible);

        /// <summary>
        /// Supplies the dewarp controller that navigation acts on.
        /// </summary>
        void SetDewarpController(IDewarpController dewarpController);
    }
}
