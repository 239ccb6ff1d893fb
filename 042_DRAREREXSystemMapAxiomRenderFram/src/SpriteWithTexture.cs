/*
 * Sprite whose material is an external GL texture made from an ITexture. SetTexture repoints that
 * same texture at a new id and size.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using Axiom.Core;
using Axiom.Graphics;
using Axiom.RenderSystems.OpenGL;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	/// <summary>
	/// Simple entity is a face with a texture
	/// </summary>
	internal class SpriteWithTexture : SpriteBase
	{
		private readonly GLExternalTexture _texture;

		public SpriteWithTexture(MapScene scene, ITexture texture, Shape shape = null)
			: base(scene)
		{
			// Flip and shape are set before CreateEntity, because its forced resize generates the
			// first vertices from them.
			FlipTextureY = texture.FlipY;
			Shape = shape ?? new RectangleShape();
            _texture = AxiomTextureManager.CreateExternalTexture(texture);

            CreateEntity(_texture.Name, RenderQueueGroupID.One);
		}

		public void SetTexture(ITexture texture)
		{
			_texture.Setup(texture.Id, texture.TextureSize.Width, texture.TextureSize.Height);
		}
	}
}
