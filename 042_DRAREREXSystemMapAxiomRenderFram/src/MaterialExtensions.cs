/*
 * Creates, looks up, recolours and destroys Axiom materials and their textures. Every helper works
 * on technique 0, pass 0, which CreateMaterial sets up for drawing without depth test or write,
 * without culling and with alpha blending, in "DefaultThemeResourceGroup". Materials made without
 * an explicit name get a GUID name and are flagged unique for their entity; the destroy and
 * RemoveResource<T> paths remove only such unique resources and leave named, shared ones
 * registered. Lookups go through TryGetByName, which treats a null or empty name as not found.
 */
using Axiom.Core;
using Axiom.Graphics;
using Axiom.Math;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;

using System;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    internal static class MaterialExtensions
    {
        /// <summary>
        /// Reads only the first pass of the first technique; the colour, alpha and texture setters
        /// all modify this one pass.
        /// </summary>
        public static Pass GetPass(this Material material) => material.GetTechnique(0).GetPass(0);

        public static void DestroyMaterial(string name)
        {
            // A null or unknown name is ignored.
            if (name == null || !MaterialManager.Instance.TryGetByName(name, out Material material))
                return;
            // Materials created under an explicit name are shared and stay registered; only ones
            // flagged unique for an entity are destroyed.
            if (!material.IsUniqueForEntity)
                return;
            // Textures are released first, while the pass still lists their names.
            destroyTextures(material.GetPass());
            MaterialManager.Instance.RemoveResource(material);
        }

        public static void DestroyMaterial(Entity entity)
        {
            // Each sub-entity material goes through the name overload, so shared ones among them
            // survive.
            foreach (var key in entity.SubEntityMaterialNames)
                DestroyMaterial((string)key);
        }

        private static void destroyTextures(Pass pass)
        {
            for (int i = 0; i < pass.TextureUnitStatesCount; ++i)
                DestroyTexture(pass.GetTextureUnitState(i).TextureName, false);
        }

        public static void DestroyTexture(string name, bool updateMaterial = true)
        {
            // The texture is removed only if it is flagged unique for an entity.
            RemoveResource<Texture>(TextureManager.Instance, name);
            // A material named like the texture, as CreateExternalTexture makes, has the texture
            // pointer of every unit reset after the texture is removed.
            if (updateMaterial && MaterialManager.Instance.TryGetByName(name, out Material material))
            {
                var pass = material.GetPass();
                for (int i = 0; i < pass.TextureUnitStatesCount; ++i)
                    pass.GetTextureUnitState(i).ResetTexturePtr();
            }
        }

        public static void RemoveResource<TResource>(this ResourceManager manager, string name)
            where TResource : Resource
        {
            if (!manager.TryGetByName(name, out TResource resource))
                return;

            // A resource not flagged unique stays registered and loaded.
            if (resource.IsUniqueForEntity)
                manager.RemoveResource(resource);
        }

        public static void RemoveResource(this ResourceManager manager, Resource resource)
        {
            // The name is unregistered first so later lookups miss it, then the resource is
            // unloaded and disposed.
            manager.Remove(resource.Name);
            resource.Unload();
            resource.Dispose();
        }

        public static Material CreateMaterial(this MaterialManager manager, string name = null)
        {
            var material = manager.Create(name ?? Guid.NewGuid().ToString(), "DefaultThemeResourceGroup") as Material;
            // Only generated names are unique: CreateMaterial() gives a unique material,
            // CreateMaterial("x") a shared one named "x".
            material.IsUniqueForEntity = name == null;
            Guard.ArgumentNotNull(material, nameof(material));

            var pass = material.GetPass();
            // With depth write and test off, culling off and alpha blending on, the material draws
            // in submission order, from both sides, with its transparency.
            pass.DepthWrite = false;
            pass.DepthCheck = false;
            pass.CullingMode = Axiom.Graphics.CullingMode.None;
            pass.SetSceneBlending(SceneBlendType.TransparentAlpha);
            return material;
        }

        public static string CreateMaterial(this MaterialManager manager, ColorEx color)
        {
            var material = manager.CreateMaterial();
            // The unit has no texture; setMaterialColor makes its output the given colour times
            // the vertex diffuse colour.
            material.GetPass().CreateTextureUnitState();
            material.setMaterialColor(color);
            return material.Name;
        }

        private static void setMaterialColor(this Material material, ColorEx color)
        {
            var state = material.GetPass().GetTextureUnitState(0);
            state.SetColorOperationEx(LayerBlendOperationEx.Modulate, LayerBlendSource.Manual, LayerBlendSource.Diffuse, color);
            // The alpha is color.a multiplied by the vertex diffuse alpha.
            state.SetAlphaOperation(LayerBlendOperationEx.Modulate, LayerBlendSource.Manual, LayerBlendSource.Diffuse, color.a, 1.0f, 0.0f);
        }

        public static string CreateMaterial(this MaterialManager manager,
                                            TextureFiltering filtering,
                                            string textureName = null,
                                            bool custom = false)
        {
            // With custom set, the material always gets a generated unique name; otherwise it is
            // named after the texture, and a null texture name also falls back to a generated
            // name.
            var material = manager.CreateMaterial(custom ? null : textureName);
            // With no texture name the unit refers to a texture named like the material, which
            // CreateExternalTexture relies on.
            var state = material.GetPass().CreateTextureUnitState(textureName ?? material.Name);
            state.SetTextureAddressingMode(TextureAddressing.Wrap);
            // Anisotropic sets anisotropy 4 and then uses the preset filter; Bilinear is set
            // explicitly as linear min and mag with no mipmap filtering.
            if (filtering == TextureFiltering.Anisotropic)
                state.TextureAnisotropy = 4;
            if (filtering == TextureFiltering.Bilinear)
                state.SetTextureFiltering(FilterOptions.Linear, FilterOptions.Linear, FilterOptions.None);
            else
                state.SetTextureFiltering(filtering);
            return material.Name;
        }

        public static string CreateMaterial(this MaterialManager manager,
                                            TextureFiltering filtering,
                                            UniversalWidget widget,
                                            bool custom = false)
        {
            var key = ConvertUtility.WidgetToMaterialName(widget);
            return CreateMaterial(manager, filtering, key, custom);
        }

        public static string GetTexturedMaterial(this MaterialManager manager, string resourceName, bool custom = false)
        {
            // A non-custom request reuses a material already registered under the resource name; a
            // custom one always builds a new unique material.
            if (custom || !manager.TryGetByName(resourceName, out Material material))
            {
                var texture = TextureManager.Instance.GetTexture(resourceName);
                // Null when the texture cannot be found or decoded.
                if (texture == null)
                    return null;

                // GetTexture registers the texture under the resource name, so a non-custom
                // material is named the same and is found by the next call.
                return manager.CreateMaterial(TextureFiltering.Anisotropic, texture.Name, custom);
            }
            return material.Name;
        }

        public static void GetTexturedMaterial(this MaterialManager manager, ref string materialName, string textureName)
        {
            // An empty name creates a new unique textured material and writes its name back
            // through the ref; otherwise the existing material's texture is swapped.
            if (string.IsNullOrEmpty(materialName))
            {
                materialName = manager.GetTexturedMaterial(textureName, true);
                return;
            }
            manager.SetMaterialTexture(materialName, textureName);
        }

        public static void SetTextureAlpha(this MaterialManager manager, string materialName, double alpha)
        {
            // A null or unknown name is ignored.
            if (materialName != null && manager.TryGetByName(materialName, out Material material))
            {
                var pass = material.GetPass();
                for (int i = 0; i < pass.TextureUnitStatesCount; ++i)
                {
                    // Unit 0 multiplies the alpha by its texture alpha and later units by the
                    // running result, so alpha 0.5 on a texel with alpha 1 gives 0.5 after unit 0.
                    pass.GetTextureUnitState(i)
                        .SetAlphaOperation(LayerBlendOperationEx.Modulate,
                                           LayerBlendSource.Manual,
                                           i > 0 ? LayerBlendSource.Current : LayerBlendSource.Texture,
                                           (Real)alpha,
                                           0.0f,
                                           0.0f);
                }
            }
        }

        public static void SetTextureColor(this MaterialManager manager, string materialName, ColorEx color)
        {
            if (materialName != null && manager.TryGetByName(materialName, out Material material))
            {
                var pass = material.GetPass();
                for (int i = 0; i < pass.TextureUnitStatesCount; ++i)
                {
                    var state = pass.GetTextureUnitState(i);
                    // Unlike SetTextureAlpha, every unit multiplies the given colour and alpha
                    // with its own texture, not with the result of earlier units.
                    state.SetColorOperationEx(LayerBlendOperationEx.Modulate, LayerBlendSource.Manual, LayerBlendSource.Texture, color);
                    state.SetAlphaOperation(LayerBlendOperationEx.Modulate, LayerBlendSource.Manual, LayerBlendSource.Texture, color.a, 0.0f, 0.0f);
                }
            }
        }

        private static void SetMaterialTexture(this MaterialManager manager, string materialName, string textureName)
        {
            // The texture is loaded or fetched first, and unit 0 is changed only if that
            // succeeded.
            if (manager.TryGetByName(materialName, out Material material) &&
                TextureManager.Instance.GetTexture(textureName) != null)
            {
                material.GetPass().GetTextureUnitState(0).SetTextureName(textureName);
            }
        }

        public static bool TryGetByName<T>(this ResourceManager manager, string name, out T resource)
            where T : Resource
        {
            // Null or empty names return false without calling GetByName; a resource of another
            // type also returns false.
            if (!name.IsNullOrEmpty() && manager.GetByName(name) is T t)
            {
                resource = t;
                return true;
            }
            resource = default(T);
            return false;
        }

        public static bool TryGetByWidget<T>(this ResourceManager manager, UniversalWidget widget, out T resource)
            where T : Resource
        {
            // Same lookup as TryGetByName, keyed by the widget-derived name.
            var key = ConvertUtility.WidgetToMaterialName(widget);
            if (!key.IsNullOrEmpty() && manager.GetByName(key) is T t)
            {
                resource = t;
                return true;
            }
            resource = default(T);
            return false;
        }
    }
}
