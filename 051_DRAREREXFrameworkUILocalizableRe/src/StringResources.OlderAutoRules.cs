#pragma warning disable 1591
namespace DRAREREX.Framework.UI.LocalizableResources {

    // The key the older SMS rule (111 SmsRule) reads as its name, which no other part of this class declared; the
    // resources hold no value for it (the macro panel's GuiSmsRule caption reads the same key by name).
    public partial class StringResources {
        public static string AutomaticRule_SendSMS {
            get {
                return ResourceManager.GetString("AutomaticRule_SendSMS", _resourceCulture);
            }
        }
    }
}
