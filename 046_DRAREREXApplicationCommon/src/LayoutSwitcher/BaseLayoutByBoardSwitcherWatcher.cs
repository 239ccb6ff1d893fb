/*
 * Base for layout switcher watchers that work with the business layer's layout manager. It checks
 * the provider and its layout manager on construction and offers a list of all layouts, each
 * passed through Clone. Commands run on a shared async processor when one is supplied, or inline
 * otherwise.
 */
namespace DRAREREX.Application.Common.LayoutSwitcher
{
    using global::System.Collections.Generic;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.Contracts;

    public abstract partial class BaseLayoutByBoardSwitcherWatcher : BaseLayoutSwitcherWatcher
    {
        protected readonly IBusinessLayerProvider BLProvider;

        protected readonly ILayoutManager LayoutManager;

        protected readonly AsyncCommandProcessor AsyncCommandProcessor;

        protected BaseLayoutByBoardSwitcherWatcher(IBusinessLayerProvider blProvider, AsyncCommandProcessor asyncCommandProcessor)
        {
            BLProvider = Guard.ArgumentNotNull(blProvider, "blProvider");
            LayoutManager = Guard.ArgumentNotNull(BLProvider.LayoutManager, "BLProvider.LayoutManager");
            // The processor is not checked for null; a null processor makes ExecuteCommand run
            // commands synchronously on the calling thread.
            AsyncCommandProcessor = asyncCommandProcessor;
        }

        protected IEnumerable<ILayout> GetBufferedLayoutCollection()
        {
            var layoutCollection = new List<ILayout>();

            // The list is built at call time, so it does not follow later changes to the manager's
            // set of layouts.
            foreach (var layout in LayoutManager.SelectLayouts())
            {
                layoutCollection.Add(layout.Clone());
            }

            return layoutCollection;
        }

        protected void ExecuteCommand(ICommand command)
        {
            if (AsyncCommandProcessor != null)
            {
                AsyncCommandProcessor.Enqueue(command);
            }
            else
            {
                command.Execute();
            }
        }
    }
}
