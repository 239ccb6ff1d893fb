using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel
{
    /// <summary>
    /// Рендерер панели архива
    /// </summary>
    public interface IArchivePanelRenderer : IGraphicControlRenderer, IDisposable
    {
        /// <summary>
        /// Отрисовывает неактивную область панели
        /// </summary>
        /// <param name="disableArea">Прямоугольник неактивной области</param>
        void DrawDisableArea(Rectangle disableArea);
    }
}
