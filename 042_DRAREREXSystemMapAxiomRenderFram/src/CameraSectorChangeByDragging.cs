/*
 * Turns a drag of a button around its parent into a new camera field of view. The width grows with
 * the button's angle in the parent's XY plane, and the direction turns by half of each angle step.
 */
using System;
using Axiom.Math;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	/// <summary>
	/// Изменение сектора обзора камеры карты перетаскиванием кнопки.
	/// </summary>
	class CameraSectorChangeByDragging : ButtonChangeByDragging
	{
		///<summary>Сектор обзора камеры.</summary>
		protected readonly CameraSector Sector;

		///<summary>Создаёт новый экземпляр изменения секторов обзора камеры по перетаскиванию.</summary>
		///<param name="draggable">Объект для перетаскивания.</param>
		///<param name="cameraSector">Сектор обзора камеры.</param>
		public CameraSectorChangeByDragging(
			CameraSectorChangeButton draggable,
			CameraSector cameraSector)
			: base(draggable)
		{
			Sector = Guard.ArgumentNotNull(cameraSector, nameof(cameraSector));
		}

		///<inheritdoc/>
		protected override bool ProcessDrag(Vector3 newAbsolutePosition)
		{
			var currentAngle = Draggable.LocalPosition.AngleXY();
			var draggableNewAngle = Draggable.Parent.ToRelativePosition(newAbsolutePosition).AngleXY();

			var isChangingSector = Math.Abs(draggableNewAngle) < Math.PI / 2;
			// A sign change with the new angle beyond ±90° means the button crossed the back, so
			// it is pinned at ±π on its current side; for example, 3.0 to -3.0 becomes π. A sign
			// change within ±90°, such as 0.5 to -0.3, passes true to SetFieldOfView.
			var isPassing180Degree = currentAngle * draggableNewAngle < 0;
			if (isPassing180Degree && !isChangingSector)
			{
				draggableNewAngle = Math.PI * Math.Sign(currentAngle);
			}

			// Half the current width plus the button's absolute angle.
			var mouseAngle = Sector.FieldOfView.Angle / 2 + Math.Abs(draggableNewAngle);
			var direction = Quaternion.FromAngleAxis((draggableNewAngle - currentAngle) / 2, Vector3.UnitZ) * Sector.FieldOfView.Direction;

			return Sector.SetFieldOfView(new FieldOfView { Angle = (float)mouseAngle, Direction = direction }, isPassing180Degree & isChangingSector);
		}
	}
}
