using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using Drarerex.Ngp.BusinessLayer.Configuration;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl;
using System.Linq;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Descriptors
{
    /// <summary>
    /// Wraps one visual element's settings and recomputes its editing status on every value change.
    /// </summary>
    public sealed class VisualElementTypeDescriptor : SettingsTypeDescriptor
    {
        public IVisualElement VisualElement { get; private set; }

        /// <summary>The settings of the element being edited.</summary>
        public ISettings Settings => SettingsObject;

        private IUnitCollection<IVisualElement> _visualElements;

        private VisualElementTypeDescriptor(IVisualElement visualElement)
            : base(new Settings(visualElement))
        {
            VisualElement = visualElement;
            SettingsObject.PropertyValueChanged += settingsObject_PropertyValueChanged;
            // Status is computed once at construction so an element that is already invalid shows
            // as such before any edit.
            UpdateEditingStatus();
        }

        private void settingsObject_PropertyValueChanged(object sender, SettingPropertyChangedEventArg e)
        {
            UpdateEditingStatus();
        }

        protected override EditingStatus HasChanges()
        {
            // Element validity is checked first; an invalid element reports Invalid even if
            // unmodified.
            if (!VisualElement.IsValid)
            {
                return EditingStatus.Invalid;
            }
            return EditingStatus.GetModifiedStatus(SettingsObject.IsModified);
        }

        public static VisualElementTypeDescriptor Create(IVisualElement currentElement)
        {
            VisualElementTypeDescriptor result = new VisualElementTypeDescriptor(currentElement);
            result.InitializePropertyDescriptors();
            return result;
        }

        /// <summary>
        /// As Create(currentElement), for an element of the given collection, whose supported types the element's type
        /// can be changed to.
        /// </summary>
        public static VisualElementTypeDescriptor Create(IVisualElement currentElement, IUnitCollection<IVisualElement> visualElements)
        {
            VisualElementTypeDescriptor result = Create(currentElement);
            result._visualElements = visualElements;
            return result;
        }

        /// <summary>
        /// Binds the descriptor to another element (one that replaced the edited one) and its collection.
        /// </summary>
        public void UpdateVisualElement(IVisualElement visualElement, IUnitCollection<IVisualElement> visualElements)
        {
            SettingsObject.PropertyValueChanged -= settingsObject_PropertyValueChanged;
            VisualElement = visualElement;
            _visualElements = visualElements;
            Update(new Settings(visualElement));
            SettingsObject.PropertyValueChanged += settingsObject_PropertyValueChanged;
            UpdateEditingStatus();
        }

        /// <summary>
        /// The element type of that system name among the collection's supported types; null when there is none.
        /// </summary>
        public IUnitCollectionItemFactory GetElementTypeByName(string typeName)
        {
            return _visualElements == null ? null : _visualElements.SupportedTypes.FirstOrDefault(type => type.TypeName == typeName);
        }
    }
}
