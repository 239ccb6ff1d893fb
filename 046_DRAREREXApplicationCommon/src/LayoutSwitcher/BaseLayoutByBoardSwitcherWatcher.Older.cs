namespace DRAREREX.Application.Common.LayoutSwitcher
{
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.Framework.Utility;

    /// <summary>
    /// The older board watchers' request (HostStatusBoardWatcher, SystemEventBoardWatcher): a layout whose board shows
    /// the event is to be selected.
    /// </summary>
    public abstract partial class BaseLayoutByBoardSwitcherWatcher
    {
        public event DataEventHandler<ILayout> LayoutSelectNeeded;

        protected void OnLayoutSelectNeeded(ILayout layout)
        {
            CallHelper.Call(LayoutSelectNeeded, this, layout);
        }
    }
}
