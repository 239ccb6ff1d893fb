/*
 * Shows a text label as a sprite. When the text changes or a skin is applied, the label measures
 * its text with the style's font and resizes itself to the text plus padding. It then replaces its
 * material with a texture drawn by one shared renderer. With no style or an empty measurement, the
 * size is empty and the transparent default material is used.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Axiom.Core;
using Axiom.Graphics;

using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.System.Map.Contracts.Entities;
using ILabel = DRAREREX.System.Map.Contracts.Entities.ILabel;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    internal class Label : SpriteBase, ILabel
    {
        /// <summary>
        /// Static, so every label draws through this one renderer instance.
        /// </summary>
        private static readonly LabelRenderer _renderer = new LabelRenderer();
        private string _text;
        private const string DEFAULT_MATERIAL_NAME = "TransparentBackground";

        public Padding Padding { get; set; }

        public string Text
        {
            get { return _text; }
            set
            {
                // Assigning the same text returns early and skips the re-measure and re-render.
                if (_text != value)
                {
                    _text = Guard.ArgumentNotNull(value, nameof(value));
                    update();
                }
            }
        }

        public ILabelStyle Style { get; set; }

        public Size TextSize { get; private set; }

        private DRAREREX.Framework.UI.Contracts.GraphicControls.ICompositeBackgroundImage _compositeBackgroundImage;
        public DRAREREX.Framework.UI.Contracts.GraphicControls.ICompositeBackgroundImage BackgroundImage
        {
            get => _compositeBackgroundImage;
            set
            {
                // An equal image is ignored. Assigning null clears the image, because
                // value?.Clone() yields null.
                if (_compositeBackgroundImage != null && _compositeBackgroundImage.Equals(value))
                {
                    return;
                }

                _compositeBackgroundImage = value?.Clone();
            }
        }

        public Label(MapScene scene) : base(scene)
        {
            _text = string.Empty;
            RoundVertices = true;
            CreateEntity(DEFAULT_MATERIAL_NAME, RenderQueueGroupID.Main);
        }

        protected override void OnSkinApplied()
        {
            update();
            base.OnSkinApplied();
        }

        private void createMaterial()
        {
            if (Size.IsEmpty)
            {
                SetMaterial(DEFAULT_MATERIAL_NAME);
            }
            else
            {
                var materialName = MaterialManager.Instance.CreateMaterial(TextureFiltering.Trilinear);
                _renderer.RenderToTexture(this, materialName);
                SetMaterial(materialName);
            }
        }

        private void update()
        {
            updateSize();
            // The old material is destroyed before its replacement is made. createMaterial reads
            // the Size that updateSize just set, so this order matters.
            DestroyMaterial();
            createMaterial();
        }

        private void updateSize()
        {
            // Example: text measuring 40x12 with padding 2 on each side gives 44x16. An empty
            // measurement gives SizeF.Empty, and createMaterial then falls back to the default
            // material.
            TextSize = Style is null
                ? new Size(0,0)
                : TextureManager.MeasureText(Text, Style.FontParams.Font);
            var size = TextSize.IsEmpty 
                ? SizeF.Empty 
                : new SizeF(TextSize.Width + Padding.Horizontal, TextSize.Height + Padding.Vertical);
            Resize(size, raiseSizeChangedEvent: false);
        }
    }
}
