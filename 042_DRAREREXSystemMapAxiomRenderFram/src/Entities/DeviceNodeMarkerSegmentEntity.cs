using Axiom.Graphics;
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Visualization;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    /// <summary>
    /// One state of a device node's marker, written from its caller (DeviceNodeMarkerEntity): the state's icon from the
    /// node's current icon set (the given NoImage material when the set has none for it), standing on the node's image.
    /// It starts transparent; the marker moves it with AnimatedPosition and fades it in and out with Transparency
    /// (1 opaque).
    /// </summary>
    internal sealed class DeviceNodeMarkerSegmentEntity : ImageBase
    {
        private readonly string _noImageMaterial;
        private string _currentMaterial;

        public DeviceNodeMarkerSegmentEntity(MapScene scene, IDevice device, IStateInfo info, IVisualization<IIconVisualization> icons, string noImageMaterial)
            : base(scene)
        {
            Info = info;
            _noImageMaterial = noImageMaterial;
            AnimatedPosition = new AnimatedProperty<Vector3>(() => LocalPosition = AnimatedPosition.Value);
            Transparency = new AnimatedProperty<double>(() => MaterialManager.Instance.SetTextureAlpha(Material, Transparency.Value));
            SetCurrentIcons(device, icons);
            CreateEntity(_currentMaterial);
            MaterialManager.Instance.SetTextureAlpha(Material, 0);
        }

        public IStateInfo Info { get; }

        public AnimatedProperty<Vector3> AnimatedPosition { get; }

        public AnimatedProperty<double> Transparency { get; }

        /// <summary>
        /// Takes the state's icon from the node's icon set now shown.
        /// </summary>
        public void SetCurrentIcons(IDevice device, IVisualization<IIconVisualization> icons)
        {
            string name = _noImageMaterial;
            if (icons != null && device.TryGetMaterial(Info, icons, out string imageName, out _))
                name = imageName;
            MaterialManager.Instance.GetTexturedMaterial(ref _currentMaterial, name);
            if (Entity != null)
            {
                SetMaterial(_currentMaterial);
                MaterialManager.Instance.SetTextureAlpha(Material, Transparency.Value);
                UpdateSize(true);
            }
        }

        public override HelpText HelpText
        {
            get
            {
                var helpText = base.HelpText;
                helpText.AddValue("State", Info?.Name);
                return helpText;
            }
        }
    }
}
