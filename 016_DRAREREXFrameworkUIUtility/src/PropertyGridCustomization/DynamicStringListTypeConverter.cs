using System;
using System.ComponentModel;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// A string property whose drop-down lists the strings its owner gives each time the list is opened: the owner
    /// handles StringListRequired and sets StringList.
    /// </summary>
    public class DynamicStringListTypeConverter : StringConverter
    {
        public event EventHandler StringListRequired;

        public string[] StringList { get; set; } = new string[0];

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            StringListRequired?.Invoke(this, EventArgs.Empty);
            return new StandardValuesCollection(StringList);
        }
    }
}
