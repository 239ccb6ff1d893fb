using System;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// When an edited value in the property grid reaches the object.
    /// </summary>
    public enum EUpdateSourceTrigger
    {
        /// <summary>When the editor loses the focus.</summary>
        LostFocus,

        /// <summary>On every change of the edited value.</summary>
        PropertyChanged,
    }

    /// <summary>
    /// Tells the property grid when to write an edited value back to the property it marks.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UpdateSourceTriggerAttribute : Attribute
    {
        public UpdateSourceTriggerAttribute(EUpdateSourceTrigger trigger)
        {
            Trigger = trigger;
        }

        public EUpdateSourceTrigger Trigger { get; }
    }
}
