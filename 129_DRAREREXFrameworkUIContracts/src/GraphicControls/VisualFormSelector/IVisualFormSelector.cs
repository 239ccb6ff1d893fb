using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VisualFormSelector
{
    /// <summary>
    /// A titled group of toggle buttons, one a visual form (an icon set, a line style); the selected
    /// button's key is the selected item.
    /// </summary>
    public interface IVisualFormSelector : IWidget
    {
        event EventHandler SelectedItemChanged;

        string SelectedItem { get; set; }

        /// <summary>
        /// Replaces the buttons with one a description entry (key, caption), the one of the given key on.
        /// </summary>
        void AddVisualDescription(IDictionary<string, string> description, string selected);
    }
}
