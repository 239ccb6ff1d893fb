/*
 * Runs the context menu of a channel in rollback state, using the same ArchiveStateMenuItemBuilder
 * as the archive processor but binding only the shared base handlers, with no archive selection
 * handler.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.ContextMenuProcessor.Menu;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.ContextMenuProcessor
{
    public class RollbackStateMenuProcessor : AbstractStateMenuProcessor
    {
        public RollbackStateMenuProcessor(VideoChannel channel, IContextMenu menu) : base(channel, menu)
        {
        }
        protected override IEnumerable<IMenuItem> BuildMenuItems()
        {
            return new ArchiveStateMenuItemBuilder(Channel).Build();
        }
    }
}
