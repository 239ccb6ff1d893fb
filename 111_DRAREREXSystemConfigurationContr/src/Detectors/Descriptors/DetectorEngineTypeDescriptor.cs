using System.Collections.Generic;
using System.ComponentModel;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors.Orderers;
using Drarerex.Ngp.BusinessLayer.Configuration;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Descriptors
{
    /// <summary>
    /// The older detector-engine node's descriptor (DetectorEngineConfigurableObject; DetectorTypeDescriptor is the
    /// detector's): the engine's settings, ordered as a detector's are, and one property for each visual element of its
    /// unit; the embedded element is the engine's own zone.
    /// </summary>
    public class DetectorEngineTypeDescriptor : SortedSettingsTypeDescriptor
    {
        private readonly IEnumerable<IVisualElement> _visualElements;

        protected DetectorEngineTypeDescriptor(ISettings settings, IVisualElement embeddedVisualElement, IEnumerable<IVisualElement> visualElements)
            : base(settings, new HostableSettingOrderer())
        {
            EmbeddedVisualElement = embeddedVisualElement;
            _visualElements = visualElements;
        }

        public IVisualElement EmbeddedVisualElement { get; set; }

        /// <summary>
        /// As DetectorTypeDescriptor.Create: the property descriptors are built once the descriptor is made.
        /// </summary>
        public static DetectorEngineTypeDescriptor Create(ISettings settings, IVisualElement embeddedVisualElement, IEnumerable<IVisualElement> visualElements)
        {
            var result = new DetectorEngineTypeDescriptor(settings, embeddedVisualElement, visualElements);
            result.InitializePropertyDescriptors();
            return result;
        }

        protected override IList<PropertyDescriptor> GetObjectPropertiesCollection()
        {
            IList<PropertyDescriptor> descriptors = base.GetObjectPropertiesCollection();
            if (_visualElements != null)
            {
                foreach (IVisualElement visualElement in _visualElements)
                    descriptors.Add(new VisualElementPropertyDescriptor(visualElement));
            }
            return descriptors;
        }
    }
}
