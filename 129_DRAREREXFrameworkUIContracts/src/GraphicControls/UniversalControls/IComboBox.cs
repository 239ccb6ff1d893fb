using System;
using System.Collections.Generic;

using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.UniversalControls
{
    /// <summary>
    /// Represents combo box control.
    /// </summary>
    public interface IComboBox : IWidget
    {
        /// <summary>
        /// Occurs when item is selected.
        /// </summary>
        event EventHandler ItemSelected;

        /// <summary>
        /// Gets items collection.
        /// </summary>
        IItemCollection Items { get; }

        /// <summary>
        /// Gets or sets selected item.
        /// </summary>
        IItem Selected { get; set; }

        /// <summary>
        /// Gets or sets selected item data.
        /// </summary>
        object SelectedData { get; set; }

        /// <summary>
        /// Gets or sets value indicating whether control is read-only or not.
        /// </summary>
        bool ReadOnly { get; set; }

        /// <summary>
        /// Gets or sets value indicating whether control should require selection or not.
        /// </summary>
        bool NeedSelection { get; set; }

        /// <summary>
        /// Creates items in source control.
        /// </summary>
        /// <param name="source">Items source.</param>
        void CreateItems(IEnumerable<IItem> source);
    }
}
