using System.Collections.Generic;
using Axiom.Math;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	/// <summary>
	/// Реализует интерфейс <see cref="IComparer"/> для сравнения пар {SceneEntity, IntersectResult} 
	/// с целью определения того, какая из сущностей сцены, пересеченных лучом, имеет приоритет при <see cref="AxiomMapScene.Pick"/>
	/// </summary>
	internal class EntityAndIntersectResultPairComparer : Comparer<KeyValuePair<SceneEntityBase, IntersectResult>>
	{
		/// <summary>
		/// Compares pairs by layer group and entity priority first; the ray hit distance only
		/// decides between entities of equal rank.
		/// </summary>
		private readonly EntityPriorityComparer _entityPriorityComparer = new EntityPriorityComparer();

		/// <summary>
		/// Сравнение пар {SceneEntity, IntersectResult} с целью определения того,
		/// какая из них является приоритетной.
		/// </summary>
		public override int Compare(KeyValuePair<SceneEntityBase, IntersectResult> firstPair, KeyValuePair<SceneEntityBase, IntersectResult> secondPair)
		{
			SceneEntityBase firstEntity = firstPair.Key;
			SceneEntityBase secondEntity = secondPair.Key;

            int compareRenderQueueGroupResult = _entityPriorityComparer.Compare(firstEntity, secondEntity);
			if (compareRenderQueueGroupResult != 0)
			{
				//Сравнение по принадлежности к группам слоев
				return compareRenderQueueGroupResult;
			}

			//Сравнение по расстоянияю до пересечения
			IntersectResult firstIntersectResult = firstPair.Value;
			IntersectResult secondIntersectResult = secondPair.Value;
			// A smaller distance means a nearer hit, and the nearer hit sorts first.
			return firstIntersectResult.Distance.CompareTo(secondIntersectResult.Distance);
		}
	}
}
