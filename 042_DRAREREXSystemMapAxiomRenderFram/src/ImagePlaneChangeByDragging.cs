using Axiom.Math;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	/// <summary>
	/// Класс, обеспечивающий поворот и масштабирование изображения плана, согласно действиям пользователя по перетаскиванию точек управления.
	/// </summary>
	class ImagePlaneChangeByDragging : ButtonChangeByDragging
	{
		private MapImagePlane _imagePlane;

		///<summary>Класс, обеспечивающий поворот и масштабирование изображения плана, согласно действиям пользователя по перетаскиванию точек управления.</summary>
		///<param name="plane">Изображение плана.</param>
		///<param name="draggable">Перетаскиваемый объект.</param>
		public ImagePlaneChangeByDragging(MapImagePlane plane, CameraSectorChangeButton draggable)
			: base(draggable)
		{
			_imagePlane = plane;
		}

		///<inheritdoc/>
		protected override bool ProcessDrag(Vector3 newAbsolutePosition)
		{
			// Only rotation and scale change. A zero offset keeps the plane where it is.
			_imagePlane.Move(Vector3.Zero, GetDeltaAngle(newAbsolutePosition), GetDeltaScale(newAbsolutePosition));

			return true;
		}

		///<summary>Обработка окончания перетаскивания.</summary>
		public override void Stop()
		{
			base.Stop();
			// The level height is recalculated only when the drag ends, and only for level index 0
			// or 1.
			if(_imagePlane.LevelIndex < 2)
			{
				Scene.MapPlane.UpdateLevelHeight();
			}
		}
	}
}
