/*
 * A sprite element of the incline slide bar whose size follows its material's texture. The
 * material name is stored first, the size is then taken from it, and only then is the render
 * entity created. SetMaterial repeats that sequence for a new material later on.
 */
namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    #region Using

    using global::System.Drawing;

    using Axiom.Core;
    using Axiom.Graphics;
    using Axiom.Math;

    using Contracts;
    using Contracts.Entities;

    #endregion

    internal class MapInclineSlideBarElement : SpriteBase, IMapInclineSlideBarElement
    {
        #region Constructors

        public MapInclineSlideBarElement(IMapScene scene, string materialName)
            : base(scene, Vector3.UnitZ, Vector3.UnitY)
        {
            // MaterialName must be set before PreferredSize is read, because GetPreferredSize
            // looks up the material to measure its texture.
            MaterialName = materialName;
            Size = PreferredSize;

            createEntity();
        }

        #endregion


        #region SpriteBase implementation

        protected override SizeF GetPreferredSize(SizeF proposedSize)
        {
            Material material = GetMaterial();
            var imageSize = material != null ? GetTextureImageSize(material) : SizeF.Empty;
            return ApplySizeConstraints(imageSize);
        }

        #endregion SpriteBase implementation


        #region IMapInclineSlideBarElement implementation

        public void SetMaterial(string materialName)
        {
            MaterialName = materialName;

            // Entity is null until createEntity runs, so the name is only stored at that point.
            if (Entity != null)
            {
                Entity.MaterialName = materialName;
            }

            // Switching material can change the texture size, so the sprite is resized to the new
            // image's size.
            SizeF size = PreferredSize;
            Resize(size.Width, size.Height);  
        }

        #endregion
        #region Utils

        private void createEntity()
        {
            var mesh = CreateMesh();
            Entity = SceneManager.CreateEntity(EntityName, mesh);

            Entity.MaterialName = MaterialName;
            // The element is placed in render queue group Eight instead of the default group.
            RenderQueueGroup = RenderQueueGroupID.Eight;
        }

        #endregion Utils
    }
}
