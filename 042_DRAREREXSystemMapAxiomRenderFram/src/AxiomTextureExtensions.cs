/*
 * Loads, creates and clears Axiom textures for the map renderer. GetTexture returns a texture
 * already registered under a resource name, or else decodes the PNG stream that the resource
 * manager service supplies and registers it. The CreateManual overloads build empty
 * two-dimensional A8R8G8B8 textures keyed by a given name or by the key ConvertUtility derives
 * from a widget, so widgets that render alike share one texture. CreateExternalTexture pairs a new
 * bilinear material with a manual texture of the same name. The textures made here are created in
 * "DefaultThemeResourceGroup".
 */
using Axiom.Collections;
using Axiom.Core;
using Axiom.Graphics;
using Axiom.RenderSystems.OpenGL;
using Axiom.Media;
using DRAREREX.Framework.Utility;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using global::System.Drawing;
using global::System.IO;
using Image = Axiom.Media.Image;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    internal static class AxiomTextureExtensions
    {
        public static Texture GetTexture(this TextureManager manager, string resourceName)
        {
            // The cache is checked first, so a resource is decoded at most once while it stays
            // registered under its name.
            if (manager.TryGetByName(resourceName, out Texture texture))
                return texture;
            var stream = DependencyInjector.ServiceLocator
                                           .GetInstance<IResourceManager>()
                                           .GetResourceStream(resourceName);
            if (stream != null)
            {
                // Rewinds the stream so decoding starts at its first byte even if it was read
                // before.
                stream.Seek(0, SeekOrigin.Begin);
                // The data is always decoded as PNG; a missing stream or a null image makes the
                // method return null.
                var image = Image.FromStream(stream, "png");
                if (image != null)
                    return manager.LoadImage(resourceName, "DefaultThemeResourceGroup", image);
            }
            return null;
        }

        public static GLExternalTexture CreateExternalTexture(this TextureManager manager, DRAREREX.Framework.UI.Contracts.ITexture texture)
        {
            // The material gets a generated name, and its texture unit refers to a texture of that
            // same name, which the manual texture created below then supplies.
            var materialName = MaterialManager.Instance.CreateMaterial(TextureFiltering.Bilinear);
            // The external texture's id is passed as the "ExternalTextureId" creation parameter.
            // The result is cast with as, so a texture of another type yields null.
            var parameters = new NameValuePairList { { "ExternalTextureId", texture.Id.ToString() } };
            return TextureManager.Instance
                                 .CreateManual(materialName,
                                               "DefaultThemeResourceGroup",
                                               TextureType.TwoD,
                                               texture.TextureSize.Width,
                                               texture.TextureSize.Height,
                                               -1,
                                               PixelFormat.A8R8G8B8,
                                               parameters) as GLExternalTexture;

        }

        /// <summary>
        /// Clears the texture to fully transparent pixels.
        /// </summary>
        public static void FillTransparent(Texture texture)
        {
            // The bitmap matches the texture's size and is 32-bit ARGB, so WriteData copies
            // exactly Stride times Height bytes over the whole buffer.
            using (var transparent = new Bitmap(texture.Width, texture.Height, global::System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                texture.GetBuffer().WriteData(transparent);
            }
        }

        public static Texture CreateManual(this TextureManager manager, string name, Size size, TextureUsage usage)
        {
            // AutoMipMap is always added to the requested usage, and the pixel format is fixed at
            // A8R8G8B8.
            return manager.CreateManual(name,
                                        "DefaultThemeResourceGroup",
                                        TextureType.TwoD,
                                        size.Width,
                                        size.Height,
                                        -1,
                                        PixelFormat.A8R8G8B8,
                                        usage | TextureUsage.AutoMipMap);
        }

        public static Texture CreateManual(this TextureManager manager,
                                           UniversalWidget widget,
                                           Size size,
                                           TextureUsage usage)
        {
            // The name comes from the widget's type, size and child images, so two widgets with
            // the same layout get the same texture name.
            var key = ConvertUtility.WidgetToMaterialName(widget);
            return manager.CreateManual(key, size, usage);
        }
    }
}
