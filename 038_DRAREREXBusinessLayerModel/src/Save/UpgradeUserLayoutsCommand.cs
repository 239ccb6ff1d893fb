/*
 * Wraps one call to the layout manager's UpgradeUserLayouts as a save command. The constructor
 * stores the layout descriptions, the layouts, the per-key layout orders and the current-layout
 * pairs, and Save passes them through unchanged unless the command was cancelled.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Model.Save
{
    public class UpgradeUserLayoutsCommand : SaveLayoutCommand
    {
        private readonly IEnumerable<Pair<Guid, IList<Guid>>> _layoutOrders;
        private readonly IEnumerable<ILayout> _layouts;
        private readonly IEnumerable<Pair<Guid, Guid>> _currentLayouts;
        private IList<LayoutDescription> _layoutDescriptions;

        public UpgradeUserLayoutsCommand(
            ILayoutManager layoutManager,
            IList<LayoutDescription> layoutDescriptions,
            IEnumerable<ILayout> layouts, 
            IEnumerable<Pair<Guid, IList<Guid>>> layoutOrders, 
            IEnumerable<Pair<Guid, Guid>> currentLayouts) : base(layoutManager)
        {
            _layoutDescriptions = layoutDescriptions;
            _layouts = layouts;
            _layoutOrders = layoutOrders;
            _currentLayouts = currentLayouts;
        }

        /// <summary>
        /// Reports non-empty no matter what was passed in, even when every collection given to the
        /// constructor holds nothing.
        /// </summary>
        public override bool IsEmpty
        {
            get { return false; }
        }

        /// <summary>
        /// No preparation is needed, since all data arrives through the constructor.
        /// </summary>
        public override void Prepare()
        {
        }

        protected override void Save()
        {
            // A cancelled command skips the upgrade entirely.
            if (Cancelled)
            {
                return;
            }

            LayoutManager.UpgradeUserLayouts(_layoutDescriptions, _layouts, _layoutOrders, _currentLayouts);
        }
    }
}
