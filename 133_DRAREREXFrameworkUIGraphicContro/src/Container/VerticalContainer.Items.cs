using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Container
{
    /// <summary>
    /// What the older container generation (Groups/ToggleButtonGroup) reads: the items' collection,
    /// and the raising of MaxHeightChanged as a method to override.
    /// </summary>
    public partial class VerticalContainer
    {
        /// <summary>
        /// The container's items (the inner widget's controls).
        /// </summary>
        protected IGraphicControlCollection Items
        {
            get { return _controlContainer.Controls; }
        }

        /// <summary>
        /// Raises MaxHeightChanged.
        /// </summary>
        protected virtual void OnMaxHeigthChanged()
        {
            MaxHeightChanged.Call(this);
        }
    }
}
