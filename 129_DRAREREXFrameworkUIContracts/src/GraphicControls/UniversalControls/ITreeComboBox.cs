using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.UniversalControls
{
    /// <summary>
    /// Combo box whose drop-down shows the items as a tree.
    /// </summary>
    public interface ITreeComboBox : IComboBox
    {
        /// <summary>
        /// Raised when a node of the drop-down tree is expanded.
        /// </summary>
        event EventHandler ItemExpanded;
    }
}
