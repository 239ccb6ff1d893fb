/*
 * A composite background button that shows a count of alarms and changes and can be given a layout
 * manager.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.Contracts.TopPanel
{
    /// <summary>
    /// Контрол, визуализирующий счетчик количества тревог и измениения.
    /// </summary>
    public interface ITopPanelCounterIndicator : ICompositeBackgroundButton
    {
        /// <summary>
        /// Takes the count to show as a plain int.
        /// </summary>
        void SetCount(int count);
        /// <summary>
        /// Hands the indicator the layout manager given as its constraint.
        /// </summary>
        void SetConstraint(IControlLayoutManager layout);
    }
}
