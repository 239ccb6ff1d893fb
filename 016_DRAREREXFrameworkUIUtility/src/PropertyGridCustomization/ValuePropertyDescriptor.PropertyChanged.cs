using System.ComponentModel;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    public partial class ValuePropertyDescriptor
    {
        /// <summary>
        /// Raised after each SetValue, with the property's name (111 PanomorphProperties follows the lens this way).
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
