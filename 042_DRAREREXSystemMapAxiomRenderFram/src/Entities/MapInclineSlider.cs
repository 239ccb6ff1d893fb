using Axiom.Core;
using Axiom.Graphics;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
	/// <summary>
	/// Слайдер наклона карты (только комбинированная на 2D/3D карте)
	/// </summary>
	class MapInclineSlider : Button, IMapInclineSlider
	{
		public MapInclineSlider(MapScene scene) : base(scene)
		{
			// Main + 40 places the slider above the incline button at Main + 30.
			RenderQueueGroup = RenderQueueGroupID.Main + 40;
		}
	}
}
