// Stand-in for Axiom.Graphics.Material, Technique, Pass, TextureUnitState, MaterialManager and their enums of the Axiom
// 3D engine: a material's techniques and passes, with the render states and texture layers the project sets.
// Plain: the states are kept, nothing is drawn.
using System.Collections.Generic;
using Axiom.Core;
using Axiom.Math;

namespace Axiom.Graphics
{
    public enum CullingMode
    {
        None = 1,
        Clockwise = 2,
        CounterClockwise = 3
    }

    public enum SceneBlendType
    {
        TransparentAlpha,
        TransparentColor,
        Add,
        Modulate,
        Replace
    }

    public enum LayerBlendOperationEx
    {
        Source1,
        Source2,
        Modulate,
        BlendTextureAlpha
    }

    public enum LayerBlendOperation
    {
        Replace,
        Add,
        Modulate,
        AlphaBlend
    }

    /// <summary>
    /// The addressing of a texture along U, V and W.
    /// </summary>
    public class UVWAddressing
    {
        public UVWAddressing(TextureAddressing addressing)
        {
            U = V = W = addressing;
        }

        public TextureAddressing U { get; }

        public TextureAddressing V { get; }

        public TextureAddressing W { get; }
    }

    public enum LayerBlendSource
    {
        Current,
        Texture,
        Diffuse,
        Specular,
        Manual
    }

    public enum TextureAddressing
    {
        Wrap,
        Mirror,
        Clamp,
        Border
    }

    public enum TextureFiltering
    {
        None,
        Bilinear,
        Trilinear,
        Anisotropic
    }

    public enum FilterOptions
    {
        None,
        Point,
        Linear,
        Anisotropic
    }

    public class TextureUnitState
    {
        public TextureUnitState(string textureName)
        {
            TextureName = textureName;
        }

        public string TextureName { get; private set; }

        public TextureAddressing TextureAddressing { get; private set; }

        public int TextureAnisotropy { get; set; }

        public ColorEx ColorBlendManual { get; private set; }

        public Real AlphaBlendManual { get; private set; } = 1;

        public void SetTextureName(string name) => TextureName = name;

        public void ResetTexturePtr()
        {
        }

        public void SetTextureAddressingMode(TextureAddressing addressing) => TextureAddressing = addressing;

        public void SetTextureAddressingMode(UVWAddressing addressing) => TextureAddressing = addressing.U;

        public LayerBlendOperation ColorOperation { get; private set; } = LayerBlendOperation.Modulate;

        public void SetColorOperation(LayerBlendOperation operation) => ColorOperation = operation;

        public void SetTextureFiltering(TextureFiltering filtering)
        {
        }

        public void SetTextureFiltering(FilterOptions minFilter, FilterOptions magFilter, FilterOptions mipFilter)
        {
        }

        public void SetColorOperationEx(LayerBlendOperationEx operation, LayerBlendSource source1, LayerBlendSource source2, ColorEx color)
            => ColorBlendManual = color;

        public void SetAlphaOperation(LayerBlendOperationEx operation, LayerBlendSource source1, LayerBlendSource source2, Real arg1, Real arg2, Real manualBlend)
            => AlphaBlendManual = source1 == LayerBlendSource.Manual ? arg1 : arg2;

        /// <summary>
        /// The operation on the texture's and the current alpha, as the engine's short form.
        /// </summary>
        public void SetAlphaOperation(LayerBlendOperationEx op, LayerBlendSource source1, LayerBlendSource source2, Real arg1, Real arg2)
            => SetAlphaOperation(op, source1, source2, arg1, arg2, 0);

        public void SetAlphaOperation(LayerBlendOperationEx operation)
            => SetAlphaOperation(operation, LayerBlendSource.Texture, LayerBlendSource.Current, 1, 1, 0);
    }

    public class Pass
    {
        private readonly List<TextureUnitState> _states = new List<TextureUnitState>();

        public bool DepthWrite { get; set; } = true;

        public bool DepthCheck { get; set; } = true;

        public CullingMode CullingMode { get; set; } = CullingMode.Clockwise;

        public SceneBlendType SceneBlending { get; private set; } = SceneBlendType.Replace;

        public int TextureUnitStatesCount => _states.Count;

        public void SetSceneBlending(SceneBlendType type) => SceneBlending = type;

        public TextureUnitState CreateTextureUnitState() => CreateTextureUnitState(null);

        public TextureUnitState CreateTextureUnitState(string textureName)
        {
            var state = new TextureUnitState(textureName);
            _states.Add(state);
            return state;
        }

        public TextureUnitState GetTextureUnitState(int index) => _states[index];

        public void RemoveTextureUnitState(int index) => _states.RemoveAt(index);
    }

    public class Technique
    {
        private readonly List<Pass> _passes = new List<Pass> { new Pass() };

        public Pass GetPass(int index) => _passes[index];
    }

    /// <summary>
    /// A material has one technique with one pass from its creation, as the engine's.
    /// </summary>
    public class Material : Resource
    {
        private readonly List<Technique> _techniques = new List<Technique> { new Technique() };

        public Material(string name, string group) : base(name, group)
        {
        }

        public Technique GetTechnique(int index) => _techniques[index];

        /// <summary>
        /// A new material of the given name with this one's blending and texture layers.
        /// </summary>
        public Material Clone(string newName)
        {
            var clone = (Material)MaterialManager.Instance.Create(newName, Group);
            var pass = GetTechnique(0).GetPass(0);
            var clonePass = clone.GetTechnique(0).GetPass(0);
            clonePass.SetSceneBlending(pass.SceneBlending);
            clonePass.DepthWrite = pass.DepthWrite;
            clonePass.DepthCheck = pass.DepthCheck;
            clonePass.CullingMode = pass.CullingMode;
            for (int i = 0; i < pass.TextureUnitStatesCount; i++)
                clonePass.CreateTextureUnitState(pass.GetTextureUnitState(i).TextureName);
            return clone;
        }
    }

    public class MaterialManager : ResourceManager
    {
        public static MaterialManager Instance { get; } = new MaterialManager();

        protected override Resource NewResource(string name, string group) => new Material(name, group);
    }
}
