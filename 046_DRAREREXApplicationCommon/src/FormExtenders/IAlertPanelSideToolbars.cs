using DRAREREX.Framework.UI.Contracts.GraphicControls.SideToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SearchToolbar;

namespace DRAREREX.Application.Common.FormExtenders
{
    /// <summary>
    /// What <see cref="AlertPanelExtender"/> reads of a form's side toolbar extender: this folder's and the
    /// root-level (older) one both serve it.
    /// </summary>
    public interface IAlertPanelSideToolbars
    {
        IStoryBoard StoryBoard { get; }

        ISideToolbar LeftSideToolbar { get; }

        ISideToolbar RightSideToolbar { get; }
    }
}
