using System;
using Axiom.Math;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	/// <summary>
	/// Поведение соответствует перемещению кадра видеокамеры.
	/// </summary>
	internal class CameraVideoFrameChangeByDragging : InPlaneDragBehavior
    {
        private const float MINIMUM_VIDEO_FRAME_RELATIVE_WIDTH = 0.25f;
        private const float MINIMUM_VIDEO_FRAME_RELATIVE_DISTANCE = 0.25f;
        private const float MAXIMUM_VIDEO_FRAME_RELATIVE_DISTANCE = 1f;
        
        /// <summary>
        /// Ссылка на камеру, для которой изменяется кадр.
        /// </summary>
        private readonly VideoCameraMarkerEntity _videoCamera;

        /// <summary>
        /// Запоминаем высоту при начале движения для перемещения плоскости. Для использования почти всегда.
        /// </summary>
        private double _height;

		/// <summary>
		/// Плоскость, на которой выполняется перемещение. Если перемещение начато, используется высота на момент его начала,
		/// иначе - текущая высота кадра.
		/// </summary>
		protected override Plane DragPlane
		{
			get
			{
				var plane = ImagePlane.Plane;
				// During a drag the height saved at the start is used, so the plane does not move
				// as the frame's own height changes.
				return new Plane(plane.Normal, plane.D + (float)(IsDragStarted ? _height : dragHeight));
			}
		}

        /// <summary>
        /// Высота кадра в мировых координатах плоскости XY карты при обычном перемещении (без клика).
        /// </summary>
        private double dragHeight => _videoCamera.CameraVideoFrame.Node.DerivedPosition.z;

		/// <summary>
		/// Создает новый экземпляр класса <see cref="CameraVideoFrameChangeByDragging"/>.
		/// </summary>
		/// <param name="videoCamera">Камера, которой может управлять перемещение кадра.</param>
		/// <param name="draggable">Кнопка перемещения кадра.</param>
		public CameraVideoFrameChangeByDragging(CameraVideoFrameChangeButton draggable, VideoCameraMarkerEntity videoCamera) : base(draggable)
		{
			_videoCamera = Guard.ArgumentNotNull(videoCamera, nameof(videoCamera));
		}

		/// <summary>
		/// Запоминаем высоту, т.к. она может поменяться при движении и нам нужнго будет менять плоскость движения.
		/// </summary>
		public override void Start(global::System.Windows.Forms.MouseEventArgs eventData)
        {
			// Height is saved before the drag begins so DragPlane stays fixed for the whole drag.
			_height = dragHeight;
			SetMouseOffset(eventData);
			base.Start(eventData);
        }

        /// <summary>
        /// Обработка перетаскивания кнопки управления кадром видеофрагмента камеры.
        /// </summary>
        /// <param name="mouseLocation">Позиция мыши в окне камеры.</param>
        protected override bool Drag(global::System.Drawing.Point mouseLocation)
        {
            var newAbsolutePosition = TryGetNewAbsolutePosition(mouseLocation);
            if (newAbsolutePosition.HasValue)
            {
                var newRelativePosition = _videoCamera.CameraSector2.ToRelativePosition(newAbsolutePosition.Value);

                // Делаем внизу нижнюю сторону монитора, а то при движении кадр виден вообще не в меру выыходит,
                // когда делат нижнюю часть. При пороге 0.25 выходит, тконечно, тоже, но это не страшно.
                double dist = newRelativePosition.y - (float)(((ISprite)_videoCamera.CameraVideoFrame).Height / 2f * Math.Cos(_videoCamera.CameraVideoFrame.Incline));
                // Учитываем направление камеры
                double len = _videoCamera.FieldOfView.Direction.Length;
                // Distance is scaled by the sector direction length into a fraction clamped to
                // 0.25..1; e.g. dist 6 with length 8 gives 0.75.
                dist = (dist / len).FitToInterval(MINIMUM_VIDEO_FRAME_RELATIVE_DISTANCE, MAXIMUM_VIDEO_FRAME_RELATIVE_DISTANCE);
                // Делаем порог 0.25 на доли сектора (нельзя слишком уж сузить, не видно будет ничего в таком случае)
                double width = Math.Max(Math.Abs((float)newRelativePosition.x) * 2 / len, MINIMUM_VIDEO_FRAME_RELATIVE_WIDTH);

                _videoCamera.CameraVideoFrame.SetFrameWidthAndDistance(width, dist);
                return true;
            }
            return false;
        }
	}
}
