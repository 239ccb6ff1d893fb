using System.Windows.Forms;
using Axiom.Math;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using System.Drawing;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	/// <summary>
	/// Изменение видов карты и обзора камеры плана методом перетаскивания кнопки.
	/// </summary>
	abstract class ButtonChangeByDragging : InPlaneDragBehavior
	{
		/// <param name="draggable">Кнопка управления.</param>
		public ButtonChangeByDragging(CameraSectorChangeButton draggable) :
			base(draggable)
		{
		}

		/// <summary>
		/// Обработка события MouseDown.
		/// </summary>
		/// <param name="eventData">Данные события.</param>
		public override void Start(MouseEventArgs eventData)
		{
			// Without a button, a scene or a node, base.Start never runs and no drag begins.
			if (Draggable == null || Scene == null || Draggable.Node == null)
			{
				return;
			}
			// The mouse offset is recorded before base.Start.
			SetMouseOffset(eventData);
			base.Start(eventData);
		}

		///<inheritdoc/>
		protected override bool Drag(Point mouseLocation)
		{
			// When no position is found for the cursor, this drag step reports that nothing
			// changed.
			var newDraggablePosition = TryGetNewAbsolutePosition(mouseLocation);
			return newDraggablePosition.HasValue && ProcessDrag(newDraggablePosition.Value);
		}

		///<summary>Обработка перетаскивания.</summary>
		///<param name="newAbsolutePosition">Позиция перетаскиваемого объекта.</param>
		///<returns>Признак того, что перетаскивание выполнено.</returns>
		protected abstract bool ProcessDrag(Vector3 newAbsolutePosition);
	}
}
