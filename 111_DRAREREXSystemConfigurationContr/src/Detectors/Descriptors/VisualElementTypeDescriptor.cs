using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using Drarerex.Ngp.BusinessLayer.Configuration;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Descriptors
{
    /// <summary>
    /// Wraps one visual element's settings and recomputes its editing status on every value change.
    /// </summary>
    public sealed class VisualElementTypeDescriptor : SettingsTypeDescriptor
    {
        public IVisualElement VisualElement { get; private set; }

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
    }
}
