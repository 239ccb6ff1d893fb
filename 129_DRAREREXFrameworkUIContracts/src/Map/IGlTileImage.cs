using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Map;

namespace DRAREREX.Framework.UI.Contracts.Map
{
    /// <summary>
    /// Представляет элемент отрисовки карты, расположенный на экране.
    /// </summary>
    public interface IGlTileImage : ITileImage, IDisposable
    {
        /// <summary>
        /// Изображение карты.
        /// </summary>
        Bitmap Image { get; set; }
    }
}
