using System;
using System.Drawing;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// A video drawing surface that maps relative coordinates, (0,0) top-left to (1,1) bottom-right
    /// of the video area, to on-screen pixels and back.
    /// </summary>
    public interface IVideoFrameDrawingArea
    {
        /// <summary>
        /// Raised when the surface is resized. Any cached pixel coordinates should then be
        /// recomputed from the relative ones.
        /// </summary>
        event EventHandler SizeChanged;
        event EventHandler Invalidated;
        /// <summary>
        /// Raised once the surface is ready. Before IsInitialized becomes true, the coordinate
        /// conversions should not be relied on.
        /// </summary>
        event EventHandler InitializationCompleted;

        bool IsInitialized { get; }

        /// <summary>
        /// When true, the video keeps its proportions, so the video rectangle can be smaller than
        /// the control.
        /// </summary>
        bool KeepAspectRatio { get; set; }

        /// <summary>
        /// Размеры в пигсселях картинки, которую выводим
        /// </summary>
        Size Offset { get; }

        /// <summary>
        /// Указывает, что драйвер должен ограничивать интерактивные графические объекты границами отображаемой видео информации
        /// </summary>
        bool RestrictByAreaBounds { get; set; }

        /// <summary>
        /// Признак "простой контроллер". Простые контроллеры используют упрощенный протокол обмена данных, <br/>
        /// который не подразумевает получение информации о текущих настройках(интересующие поля: номер области, маска, сенситивность)<br/>
        /// </summary>
        bool IsSimpleDetectorsDrawing { get; }

        /// <summary>
        /// Checks whether a point lies inside the area where video is drawn. The int overload takes
        /// pixels and the float overload takes relative values.
        /// </summary>
        bool IsPointValid(int x, int y);

        bool IsPointValid(float x, float y);

        /// <summary>
        /// Размер рисуемого квадрата
        /// </summary>
        /// <returns></returns>
        Size GetVideoSize();

        /// <summary>
        /// The pixel rectangle the video occupies within the control. Offset and scaling are
        /// already applied.
        /// </summary>
        Rectangle GetVideoRectangle();

        /// <summary>
        ///  Устанавливает размер кадра видео||Размеры в пигсселях картинки, которую выводим
        /// </summary>
        void SetOffset(int x, int y);

        /// <summary>
        /// Same as the PointF overload below. When success is false, the point lies outside the
        /// video area; with fit set to true it is clamped to the nearest edge.
        /// </summary>
        Point GetZoomedAbsoluteCoord(float relXcoord, float relYcoord, out bool success, bool fit = false);

        /// <summary>
        /// Преобразование координат клиентской области в абсолютные координаты области вывода видеоинформации с учетом масштаба.
        /// </summary>
        /// <param name="relCoord">Координаты в относительной системе координат</param>
        /// <param name="success">Случай выхода координат за границы зона вывода видеоинформации</param>
        /// <param name="fit">true - если координаты выходят за границы зона вывода видеоинформации, то устанавливается по этой границе; 
        /// false - если координаты выходят за границы зоны вывода видеоинформации, то только выводится сообщение</param>
        /// <returns>Абсолютные координаты</returns>
        Point GetZoomedAbsoluteCoord(PointF relCoord, out bool success, bool fit = false);

        /// <summary>
        /// Преобразование абсолютных координат границ области вывода объекта в относительные координаты. <br/>
        /// Где (0;0) - вершина области вывода объекта, (imageWidth;imageHeight) - пиксели области вывода объекта, (1,1) - нижняя правая граница области вывода объекта
        /// </summary>
        /// <param name="absXcoord">Координаты в абсолютной системе координат</param>
        /// <param name="absYcoord">Координаты в абсолютной системе координат</param>
        /// <param name="success">Случай выхода координат за границы зона вывода видеоинформации</param>
        /// <param name="fit">true - если координаты выходят за границы зона вывода видеоинформации, то устанавливается по этой границе; 
        /// false - если координаты выходят за границы зоны вывода видеоинформации, то только выводится сообщение</param>
        /// <returns>Относительные координаты</returns>
        PointF GetInputRelativeCoord(int absXcoord, int absYcoord, out bool success, bool fit = false);

        /// <summary>
        /// Преобразование абсолютных координат границ области вывода объекта в относительные координаты. <br/>
        /// Где (0;0) - вершина области вывода объекта, (imageWidth;imageHeight) - пиксели области вывода объекта, (1,1) - нижняя правая граница области вывода объекта
        /// </summary>
        /// <param name="absCoord">Координаты в абсолютной системе координат</param>
        /// <param name="success">Случай выхода координат за границы зона вывода видеоинформации</param>
        /// <param name="fit">true - если координаты выходят за границы зона вывода видеоинформации, то устанавливается по этой границе; 
        /// false - если координаты выходят за границы зоны вывода видеоинформации, то только выводится сообщение</param>
        /// <returns>Относительные координаты</returns>
        PointF GetInputRelativeCoord(Point absCoord, out bool success, bool fit = false);

        /// <summary>
        /// Преобразование координат клиентской области в абсолютные координаты области вывода видеоинформации с учетом масштаба. <br/>
        /// Где (0;0) - вершина области вывода видеоинформации, (imageWidth;imageHeight) - пиксели области вывода видеоинформации, (1,1) - нижняя правая граница области вывода видео видеоинформации
        /// </summary>
        /// <param name="relativeRect">Относительные координаты границ области</param>
        /// <returns>Абсолютные координаты</returns>
        Rectangle GetZoomedRectForRelativeRect(RectangleF relativeRect);

        /// <summary>
        /// Requests a redraw and is expected to raise Invalidated.
        /// </summary>
        void Invalidate();
    }
}
