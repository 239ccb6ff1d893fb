using System.Collections.Generic;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.System.Video.Contracts.Controllers.Archive;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.Archive
{
    /// <summary>
    /// Composite selection change strategy
    /// </summary>
    public class SelectionChangeStrategyComposite : SelectionChangeStrategyBase
    {
        private readonly IList<ISelectionChangeStrategy> _concreteStrategies;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionChangeStrategyComposite"/> class.
        /// </summary>
        /// <param name="timeline">Reference to timeline</param>
        /// <param name="concreteStrategies">Concrete strategies</param>
        public SelectionChangeStrategyComposite(IArchiveTimeline timeline, IList<ISelectionChangeStrategy> concreteStrategies, IArchiveSelectionManager selectionManager)
            : base(timeline,selectionManager)
        {
            // The strategy list is kept as passed, not copied, so later changes to that list reach
            // the composite.
            _concreteStrategies = concreteStrategies.ArgumentNotNull("concreteStrategies");
            foreach (var strategy in concreteStrategies)
            {
                // Every strategy's activation is observed so the others can be reset and only one
                // selection gesture runs at a time.
                strategy.Activated += strategy_Activated;
            }
        }

        #region Overriden methods

        /// <summary>
        /// Processes mouse down event
        /// </summary>
        /// <param name="e">Event data</param>
        /// <returns>True if operation is handled successfully, false otherwise</returns>
        public override bool ProcessMouseDown(MouseEventArgs e)
        {
            bool result = false;
            foreach (var strategy in _concreteStrategies)
            {
                // Non-short-circuit OR: every strategy gets the event even after one handles it,
                // and the result is true if any did.
                result |= strategy.ProcessMouseDown(e);
            }
            return result;
        }

        /// <summary>
        /// Processes mouse move event.
        /// </summary>
        /// <param name="e">Event data.</param>
        /// <returns>True if operation is handled successfully, false otherwise</returns>
        public override bool ProcessMouseMove(MouseEventArgs e)
        {
            bool result = false;
            foreach (var strategy in _concreteStrategies)
            {
                result |= strategy.ProcessMouseMove(e);
            }
            return result;
        }

        /// <summary>
        /// Processes mouse up event
        /// </summary>
        /// <param name="e">Event data</param>
        /// <returns>True if operation is handled successfully, false otherwise</returns>
        public override bool ProcessMouseUp(MouseEventArgs e)
        {
            bool result = false;
            foreach (var strategy in _concreteStrategies)
            {
                result |= strategy.ProcessMouseUp(e);
            }
            return result;
        }

        /// <summary>
        /// Processes key down event.
        /// </summary>
        /// <param name="e">Event data.</param>
        /// <returns>True if operation is handled successfully, false otherwise</returns>
        public override bool ProcessKeyDown(KeyEventArgs e)
        {
            bool result = false;
            foreach (var strategy in _concreteStrategies)
            {
                result |= strategy.ProcessKeyDown(e);
            }
            return result;
        }

        /// <summary>
        /// Prepares the timeline to paint itself
        /// </summary>
        public override void PrepareScene()
        {
            // Each strategy paints its own part; the base version paints only while its own
            // selection change is in progress.
            foreach (var strategy in _concreteStrategies)
            {
                strategy.PrepareScene();
            }
        }
        #endregion

        #region Event handling

        private void strategy_Activated(object sender, global::System.EventArgs e)
        {
            // A sender that is not a strategy becomes null here, and then every strategy is
            // deactivated.
            var activatedStrategy = sender as ISelectionChangeStrategy;
            foreach (var strategy in _concreteStrategies)
            {
                // Reference comparison, so only the very instance that raised the event stays
                // active.
                if (!ReferenceEquals(strategy, activatedStrategy))
                {
                    strategy.Deactivate();
                }
            }
        }

        #endregion

    }
}
