// ReSharper disable once CheckNamespace
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Menu
{
    /// <summary>
    /// Returns context-menu items as an IEnumerable, which may be deferred, so materialize it
    /// before enumerating twice.
    /// </summary>
    public interface IMenuItemsBuilder
    {
        IEnumerable<ContextMenu.IMenuItem> Build();
    }
}
