using System;
using Norvivio.Bl.Layout;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
    /// <summary>
    /// Управляет параметрами отрисовки объекта
    /// </summary>
    public class VideoFrameDrawingArea : IVideoFrameDrawingArea, IDisposable
    {
        #region Transform & offset data

        private Size _offset;

        public Size Offset
        {
            get { return _offset; }
            protected set
            {
                // OffsetChanged fires only on a real change, so setting the same offset twice
                // raises no event.
                if (_offset != value)
                {
                    _offset = value;
                    CallHelper.Call(OffsetChanged, this);
                }
            }
        }

        private bool _keepAspectRatio;
        private VideoParameters.Types.EAspectRatioType _aspectRatioType;

        public VideoParameters.Types.EAspectRatioType AspectRatioType
        {
            get { return _aspectRatioType; }
            set
            {
                _aspectRatioType = value;
                // Default follows the global UI option at the moment of assignment; a later change of
                // that option is not picked up until the type is set again. Ratio always keeps the
                // ratio, any other value never does.
                _keepAspectRatio = ( value == VideoParameters.Types.EAspectRatioType.Default && _configurationManager.UIOptions.KeepAspectRatio ) ||
                    value == VideoParameters.Types.EAspectRatioType.Ratio;
            }
        }
        #endregion

        private readonly IConfigurationManager _configurationManager;

        /// <summary>
        /// Контрол
        /// </summary>
        protected readonly IWidget Frame;

        public VideoFrameDrawingArea(IWidget frame)
        {
            try
            {
                // If the business layer or its configuration manager is unavailable, construction
                // stops early: IsInitialized and RestrictByAreaBounds stay false and aspect
                // keeping stays off.
                Frame = Guard.ArgumentNotNull(frame, "frame");
                _configurationManager =
                ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>()?.MainConfigurationManager;
                if (_configurationManager == null)
                {
                    return;
                }
                RestrictByAreaBounds = true;
                IsInitialized = true;
                _keepAspectRatio = _configurationManager.UIOptions.KeepAspectRatio;
            }
            catch (NullReferenceException) { }

        }

        /// <summary>
        /// Положение контрола кадра
        /// </summary>
        public Point VideoFrameOffset
        {
            get { return Frame.Bounds.Location; }
        }
        public event EventHandler Invalidated;

        public event EventHandler SizeChanged
        {
            add { Frame.SizeChanged += value; }
            remove { Frame.SizeChanged -= value; }
        }

        public event EventHandler OffsetChanged;

        /// <summary>Возвращает размер видео-канала.
        /// </summary>
        public virtual Size GetVideoSize()
        {
            return Frame.ClientSize;
        }

        public virtual bool KeepAspectRatio
        {
            get { return _keepAspectRatio; }
        }

        public bool IsInitialized { get; protected set; }

        public virtual bool IsSimpleDetectorsDrawing
        {
            get { return true; }
        }

        public virtual bool RestrictByAreaBounds { get; set; }

        public virtual IEnumerable<PointF> TransformCoordinatesForQuery(IEnumerable<PointF> vertices)
        {
            return vertices;
        }

        /// <summary>
        /// Проверяет, что точка находится на кадре
        /// </summary>
        public virtual bool IsPointValid(int x, int y)
        {
            Rectangle rect = GetVideoRectangle();
            // A point counts as on the frame only if it falls inside both the horizontal and the
            // vertical span of the current video rectangle.
            return VideoHelper.HasPointToInterval(rect.Left, rect.Right, x) && VideoHelper.HasPointToInterval(rect.Top, rect.Bottom, y);
        }

        public virtual Rectangle GetVideoRectangle()
        {
            if (!KeepAspectRatio)
            {
                // Without aspect keeping the offset enlarges the size on both sides, e.g. a
                // 640x480 client with offset 10x5 gives 660x490 at the client origin; with aspect
                // keeping the rectangle is shifted by the offset instead.
                return new Rectangle(Frame.ClientRectangle.Location, Frame.ClientRectangle.Size + Offset + Offset);
            }

            return new Rectangle(Frame.ClientRectangle.Location + Offset, Frame.ClientRectangle.Size);
        }

        public virtual void SetOffset(int x, int y)
        {
            Offset = new Size(x, y);
        }

        /// <summary>
        /// Получает координаты точки в видеоканале с учетом увеличения но без корректировки направления
        /// </summary>
        public virtual Point GetZoomedAbsoluteCoord(PointF relCoord, out bool success, bool fit = false, bool useCameraTransform = false)
        {
            success = true;
            // The base mapping uses the client size only; offset and camera transform are ignored
            // and success is always true.
            return MathHelper.RelativePointToAbsolute(GetVideoSize(), relCoord, fit);
        }

        public PointF GetInputRelativeCoord(int absXcoord, int absYcoord, out bool success, bool fit = false, bool useCameraTransform = false)
        {
            return GetInputRelativeCoord(new Point(absXcoord, absYcoord), out success, fit, useCameraTransform);
        }

        /// <summary>Преобразует абсолютные координаты в относительные с
        /// учётом текущих масштабов и заранее рассчитанной матрицы
        /// (относительно размера экрана).</summary>
        /// <param name="absCoord">Координаты в абсолютных величинах (пиксели
        /// на окне).</param>
        /// <param name="fit">Указывает что результат должен быть обрезан до границ кадра видео</param>
        /// <param name="useCameraTransform">Указывает что учитывать текущие трансформации камеры</param>
        /// <returns>Координаты в относительных величинах (величины от 0 до
        /// 1, смысл: величина, умноженная на размер кадра).</returns>
        public virtual PointF GetInputRelativeCoord(Point absCoord, out bool success, bool fit = false, bool useCameraTransform = false)
        {
            success = true;
            return MathHelper.AbsolutePointToRelative(GetVideoSize(), absCoord, fit);
        }

        /// <summary>
        /// Корректирует прямоугольник со входной матрицей и возвращает его размер с учетом увеличения но без корректировки направления
        /// </summary>
        public virtual Rectangle GetZoomedRectForRelativeRect(RectangleF relativeRect)
        {
            var points = new List<Point>();

            relativeRect.GetVertices().ForEach(pt => tryAddRelativePointToPointsArray(points, pt));

            // The bounds shrink the frame by the offset on every side, e.g. a 640x480 frame with
            // offset 10x5 gives (10,5) 620x470.
            var videoBounds = new Rectangle(Point.Empty + Offset, Frame.Size - Offset - Offset);
            // At least two projected corners are needed for a box, and at least one must lie
            // inside the bounds, otherwise the result is Rectangle.Empty.
            if (points.Count >= 2 && points.Any(pt => videoBounds.Contains(pt)))
            {
                int minX = points.Min(point => point.X);
                int maxX = points.Max(point => point.X);
                int minY = points.Min(point => point.Y);
                int maxY = points.Max(point => point.Y);

                // The box spans the extremes of the projected corners and is clipped to the
                // bounds, so it never extends past the visible video.
                return Rectangle.Intersect(new Rectangle(minX, minY, maxX - minX, maxY - minY), videoBounds);
            }
            return Rectangle.Empty;
        }

        /// <summary>
        /// Инициирует событие Invalidated
        /// </summary>
        public void Invalidate()
        {
            CallHelper.Call(Invalidated, this);
        }

        /// <summary>
        /// Инициирует событие InitializationCompleted
        /// </summary>
        protected virtual void OnInitializationCompleted()
        {
            CallHelper.Call(this, InitializationCompleted);
        }

        public event EventHandler InitializationCompleted;

        /// <summary>
        /// Пытается добавить относительную точку к массиву точек
        /// </summary>
        private void tryAddRelativePointToPointsArray(IList<Point> points, PointF relPoint)
        {
            // Points that fail to convert are dropped, so fewer than four corners may remain.
            Point pt = GetZoomedAbsoluteCoord(relPoint, out bool success);
            if (success)
            {
                points.Add(pt);
            }
        }

        protected void AddBoundsOffset(Rectangle videoRectangle, ref Point point)
        {
            // Converts the point into coordinates relative to the video rectangle's top-left
            // corner.
            point.Offset(-videoRectangle.X, -videoRectangle.Y);
        }

        #region IDisposable implementation

        public void Dispose()
        {
        }

        #endregion
    }
}
