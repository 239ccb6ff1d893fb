using System;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
    /// <summary>
    /// Базовый визуальный контрол кадров видео для мультиэкранных конфигураций
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    public partial class MonitorVideoFrame : BorderedVideoFrame, IMonitorVideoFrame
    {
        /// <summary>
        /// The stitching model is created here and never replaced, so callers may hold the
        /// reference.
        /// </summary>
        public MonitorVideoFrame(string skinId, IGraphicControlsFactory controlsFactory,
            IBorderedVideoFrameRenderer renderer, IVideoData videoData)
            : base(skinId, controlsFactory, renderer, videoData)
        {
			StitchingModel = new VideoFrameStitchingModel();
		}

		public IVideoFrameStitchingModel StitchingModel { get; }

		public override void Draw(IGraphics graphics, ILayerSelector selector)
        {
            // Once stitching is initialized the base drawing is skipped entirely, so nothing of
            // the bordered frame is painted here.
            if (StitchingModel.IsInitialized == false)
            {
                base.Draw(graphics, selector);
            }
        }

        #region Detectors
        /// <summary>
        /// Получить данные трекинг объекта по заданным координатам точки
        /// </summary>
        /// <param name="coord">Точка на канале видео</param>
        public IDetectorTrackingObject GetTrackingObjectByPoint(Point coord)
        {
            // Without a drawing area no hit test is possible, so null is returned, as it is when
            // no tracks exist or nothing contains the point.
            if (DrawingArea == null)
            {
                return null;
            }

            var tracks = VideoData.GetTrackingObjects();
            if (tracks == null)
            {
                return null;
            }

            // сортировка объектов по размеру от меньшего к большему
            // потому что хит тест сработает для первого, а нам нужен самый минимальный
            var objects = tracks
                .Where(
                    obj =>
                        !ShowOnlyFaces
                        || obj.CurrentObjectType == VmdaObjectType.Face
                )
                .Select(obj => Tuple.Create(obj, Renderer.GetObjectRect(this, obj)))
                .Where(t => t.Item2 != null)
                .Select(t => Tuple.Create(t.Item1, t.Item2.Value))
                .OrderBy(t => Math.Min(t.Item2.Width, t.Item2.Height))
                .ToArray();

            // сначала зоны лейблов, затем прямоугольники объектов
            foreach (var tuple in objects.Select(t => Tuple.Create(t.Item1, Renderer.GetObjectLabel(this, t.Item2))).Concat(objects))
            {
                // The label zones of all objects are tested before any object box, so a click on a
                // label wins over a box underneath it; within each pass the smaller object wins
                // because the array is ordered by its shorter side.
                if (tuple.Item2.Contains(coord))
                {
                    return tuple.Item1;
                }
            }

            return null;
        }

        #endregion Detectors
    }
}
