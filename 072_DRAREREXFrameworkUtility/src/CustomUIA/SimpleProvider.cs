using System.Runtime.InteropServices;
using System.Windows.Automation.Provider;

namespace DRAREREX.Framework.Utility.CustomUIA
{
    /// <summary>
    /// Answers the UIA property queries of a custom control: properties set once through
    /// SetStaticProperty, and the name, automation id and help text read from the control on
    /// each query. This type is ComVisible because it is used for creating ComAspects.
    /// </summary>
    [ComVisible(true)]
    public abstract class SimpleProvider : ISimpleProvider
    {
        private const int UIA_NamePropertyId = 30005;
        private const int UIA_AutomationIdPropertyId = 30011;
        private const int UIA_HelpTextPropertyId = 30013;

        private readonly Dictionary<int, object> _staticProperties = new Dictionary<int, object>();

        protected IUIAProviderSupport _control;

        protected readonly HelpText _helpText = new HelpText();

        public virtual bool IsControlSutableToBePresented => true;

        public ProviderOptions ProviderOptions => ProviderOptions.ServerSideProvider;

        /// <summary>
        /// The custom controls have no window of their own, so there is no host provider.
        /// </summary>
        public IRawElementProviderSimple HostRawElementProvider => null;

        public object GetPatternProvider(int patternId)
        {
            return null;
        }

        public object GetPropertyValue(int propertyId)
        {
            switch (propertyId)
            {
                case UIA_NamePropertyId:
                    return GetName();
                case UIA_AutomationIdPropertyId:
                    return GetAutomationId();
                case UIA_HelpTextPropertyId:
                    UseThisPropertiesForHelpText();
                    return _helpText.ToString();
            }
            return _staticProperties.TryGetValue(propertyId, out var value) ? value : null;
        }

        protected void SetStaticProperty(int propertyId, object value)
        {
            _staticProperties[propertyId] = value;
        }

        // For a provider that must not report a property its base sets (133 VideoChannelView_UIAProvider).
        protected void RemoveStaticProperty(int propertyId)
        {
            _staticProperties.Remove(propertyId);
        }

        protected abstract string GetName();

        protected abstract string GetAutomationId();

        /// <summary>
        /// Fills the help text anew from the control; derived providers add their own values
        /// after calling this.
        /// </summary>
        protected virtual void UseThisPropertiesForHelpText()
        {
            _helpText.Clear();
            _helpText.Append(_control);
        }

        protected static string ToStr(object value)
        {
            return value?.ToString() ?? "null";
        }
    }
}
