using DRAREREX.BusinessLayer.Contracts.Configuration;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
    /// <summary>
    /// Главный класс для работы с графическими элементами
    /// </summary>
    public interface IRootPane : IBaseRootPane
    {
        /// <summary>
        /// Преобразует координаты в системе координат экрана в систему корневого элемента. Возвращает
        /// преобразованные координаты
        /// </summary>
        /// <param name="point">Точка в системе координат корневого элемента</param>
        Point ScreenPointToRoot(Point point);

        /// <summary>
        /// Вызывается в начале цикла отрисовки графических элементов
        /// </summary>
        event System.EventHandler<FrameTimeEventArgs> FrameStarted;

        /// <summary>
        /// Вызывается в конце цикла отрисовки графических элементов
        /// </summary>
        event System.EventHandler<FrameTimeEventArgs> FrameEnded;

        /// <summary>
        /// Удаляет самый верхний графический элемент из коллекции.
        /// </summary>
        /// <param name="control">Графический элемент, должен совпадать с верхним в коллекции</param>
        void RemoveTopMostControl(IGraphicControl control);

        /// <summary>
        /// Начало операции DragAndDrop
        /// </summary>
        /// <param name="data">Данные, которые буду переданы</param>
        /// <param name="sourceControl">Источник операции DragAndDrop</param>
        void DoDragDrop(object data, IGraphicControl sourceControl);

        /// <summary>
        /// True - процесс DragDrop запущен
        /// </summary>
        /// <param name="sourceControl">Источник операции DragAndDrop</param>
        bool IsDragDropInProcess(IGraphicControl sourceControl);

        /// <summary>
        /// Выполняет действия, необходимые для начала события
        /// </summary>
        void NotifyFrameStarted();

        /// <summary>
        /// Выполняет действия после окончания события
        /// </summary>
        void NotifyFrameEnded();
    }
}
