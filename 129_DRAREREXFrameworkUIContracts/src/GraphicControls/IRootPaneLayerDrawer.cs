using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
    /// <summary>
    /// IRootPaneLayerDrawer
    /// </summary>
    public interface IRootPaneLayerDrawer : IDisposable
    {
        /// <summary>
        /// Draw графического элемента.
        /// </summary>
        /// <param name="invalidated">Признак перерисовки. True - перерисовка принудительная</param>
        void Draw(bool invalidated);
    }
}
