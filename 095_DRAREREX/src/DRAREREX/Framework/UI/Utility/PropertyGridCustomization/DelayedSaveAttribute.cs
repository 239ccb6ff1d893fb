using System;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Edits of the property it marks are gathered and saved at most MaxPropagationTime
    /// milliseconds after the last one, instead of one save per keystroke.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DelayedSaveAttribute : Attribute
    {
        public int MaxPropagationTime { get; set; }
    }
}
