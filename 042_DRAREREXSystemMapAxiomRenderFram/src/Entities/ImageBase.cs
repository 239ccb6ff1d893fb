/*
 * Sprite whose preferred size comes from its material's texture image size, passed through the
 * size constraints, and whose created entity casts shadows. Applying a skin and changing the
 * enabled state both call Update before the base handler runs.
 */
namespace DRAREREX.System.Map.AxiomRenderFramework.Entities;

using global::System.Drawing;
using Axiom.Core;

internal class ImageBase : SpriteBase
{
    internal ImageBase(MapScene scene) : 
        base(scene)
    {
    }

    protected override void OnSkinApplied()
    {
        Update();
        base.OnSkinApplied();
    }

    protected override void OnEnabledChanged()
    {
        Update();
        base.OnEnabledChanged();
    }

    public override void CreateEntity(string materialName, SizeF size, RenderQueueGroupID renderGroup = RenderQueueGroupID.One)
    {
        base.CreateEntity(materialName, size, renderGroup);
        Entity.CastShadows = true;
    }

    protected override SizeF GetPreferredSize(SizeF proposedSize)
    {
        var material = GetMaterial();
        // With no material the image size is SizeF.Empty, so the result is whatever the
        // constraints make of a zero size.
        var imageSize = material != null ? GetTextureImageSize(material) : SizeF.Empty;
        return ApplySizeConstraints(imageSize);
    }
}
