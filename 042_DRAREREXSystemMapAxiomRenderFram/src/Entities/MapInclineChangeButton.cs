using Axiom.Core;
using Axiom.Graphics;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
	/// <summary>
	/// Кнопка изменения наклона карты (только комбинированная на 2D/3D карте)
	/// </summary>
	class MapInclineChangeButton : Button, IMapInclineChangeButton
	{
		public MapInclineChangeButton(MapScene scene) : base(scene)
		{
			// Main + 30 draws above the main content but below the incline slider.
			RenderQueueGroup = RenderQueueGroupID.Main + 30;
		}
	}
}
