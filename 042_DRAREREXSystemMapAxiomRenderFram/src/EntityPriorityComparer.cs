using System.Collections.Generic;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	/// <summary>
	/// Реализует интерфейс <see cref="IComparer"/> для сравнения SceneEntity. 
	/// Первой в порядке сравнения является сущность с бОльшим приоритетом.
	/// </summary>
	internal class EntityPriorityComparer : Comparer<SceneEntityBase>
	{
		/// <summary>
		/// Определяет, является ли сущность second более приоритетной чем first.
		/// </summary>
		/// <param name="first">Проверяемая сущность</param>
		/// <param name="second">Целевая сущность</param>
		/// <returns>
		/// 0 - обе сущности имеют одинаковый приоритет. -1 - первая сущность имеет приоритет, 1 - вторая сущ. имеет приоритет
		/// </returns>
		public override int Compare(SceneEntityBase first, SceneEntityBase second)
		{
			// Reference equality; the same entity, or two nulls, count as equal.
			if (first == second)
			{
				return 0;
			}

			// Null entities always sort after non-null ones.
			if (first == null)
			{
				return 1;
			}

			if (second == null)
			{
				return -1;
			}

			//Сравнение по группе слоя
			int compareRenderQueueGroupResult = second.Entity.RenderQueueGroup.CompareTo(first.Entity.RenderQueueGroup);
			if (compareRenderQueueGroupResult != 0)
			{
				return compareRenderQueueGroupResult;
			}

			//Сравнение по приоритету
			return second.Priority.CompareTo(first.Priority);
		}
	}
}
