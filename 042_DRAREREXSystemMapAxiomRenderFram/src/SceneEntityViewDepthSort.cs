/*
 * Orders scene entities by render queue group ascending. Within a group, a selected marker comes
 * before an unselected one; otherwise entities are ordered by view depth from the given view point
 * and direction, smaller depth first.
 */
using System.Collections.Generic;
using Axiom.Core;
using Axiom.Math;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	internal class SceneEntityViewDepthSort : IComparer<ISceneEntity>
	{
		private readonly Vector3 _viewPoint;
		private readonly Vector3 _viewDirection;

		public SceneEntityViewDepthSort(Vector3 viewPoint, Vector3 viewDirection)
		{
			_viewPoint = viewPoint;
			_viewDirection = viewDirection;
		}

		public int Compare(ISceneEntity first, ISceneEntity second)
		{
			if (first == second)
			{
				return 0;
			}

			RenderQueueGroupID firstRenderQueueGroup = first.RenderQueueGroup;
			RenderQueueGroupID secondRenderQueueGroup = second.RenderQueueGroup;

			// Example: group 50 against 60 returns -1, so the lower group is ordered first.
			if (firstRenderQueueGroup != secondRenderQueueGroup)
			{
				if (firstRenderQueueGroup > secondRenderQueueGroup)
				{
					return 1;
				}

				return -1;
			}


			if (first is IMarkerEntity firstMarkerEntity)
			{
				// Only applies when both entities are markers and exactly one of them is selected.
				if (second is IMarkerEntity secondMarkerEntity && 
					firstMarkerEntity.IsSelected != secondMarkerEntity.IsSelected)
				{
					return firstMarkerEntity.IsSelected ? -1 : 1;
				}
			}

			Real firstEntityViewDepth = first.GetViewDepth(_viewPoint, _viewDirection);
			Real secondEntityViewDepth = second.GetViewDepth(_viewPoint, _viewDirection);

			// If either depth is NaN, the pair is treated as equal.
			if (Real.IsNaN(firstEntityViewDepth) || Real.IsNaN(secondEntityViewDepth))
			{
				return 0;
			}

			// Only the sign of the result is used, mapped to -1, 0 or 1.
			double deltaZ = MathHelper.FloatCompare(firstEntityViewDepth, secondEntityViewDepth);
			if (deltaZ < 0)
			{
				return -1;
			}

			if (deltaZ > 0)
			{
				return 1;
			}

			return 0;
		}
	}
}
