/*
 * Footer widget that shows host counts and a warning for one host. It can limit its display to
 * problem hosts and raises ProblemHostClicked, which carries the host container.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo
{
    public interface IStatusFooterPanel : IWidget
    {
        event DataEventHandler<IStatusHostContainer> ProblemHostClicked;
        bool ShowOnlyProblemHosts { get; set; }
        IHostStatusInfoObject CurrentWarningHost { get; }
        void ShowHostCountInfo(int allCount, int problemCount);
        void ShowHostWarning(IHostStatusInfoObject host);
    }
}
