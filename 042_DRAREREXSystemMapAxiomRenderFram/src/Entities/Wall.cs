/*
 * Background wall sprite for a BoxPlane, textured with a repeating DesktopBackground material in
 * the SkiesEarly render queue group; its scene name is built from the type name and the BoxPlane
 * text.
 */
using Axiom.Core;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
	internal class
	Wall : SpriteBase, IWall
	{
		private const string WALL_MATERIAL_NAME = "DesktopBackground";

		public
		Wall(MapScene scene, BoxPlane boxPlane) : base(scene)
		{
			BoxPlane = boxPlane;
			RepeatTexture = true;
			CreateEntity(WALL_MATERIAL_NAME, RenderQueueGroupID.SkiesEarly);
		}

		public BoxPlane BoxPlane { get; private set; }

		protected override SceneEntityNameGenerator CreateNameGenerator()
		{
			var boxPlaneStr = BoxPlane.ToString();
			return new SceneEntityNameGenerator(GetType().Name, boxPlaneStr, boxPlaneStr);
		}
	}
}
