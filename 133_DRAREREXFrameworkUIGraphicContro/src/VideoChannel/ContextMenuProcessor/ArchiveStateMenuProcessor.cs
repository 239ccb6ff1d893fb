/*
 * Runs the context menu of a channel showing archived video. It builds its items with
 * ArchiveStateMenuItemBuilder and adds an archive selection handler on top of the shared handlers
 * from AbstractStateMenuProcessor.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.ContextMenuProcessor.Menu;
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.ContextMenuProcessor
{
    public class ArchiveStateMenuProcessor : AbstractStateMenuProcessor
    {
        public ArchiveStateMenuProcessor(VideoChannel channel, IContextMenu menu) : base(channel, menu)
        {
        }

        protected override IEnumerable<IMenuItem> BuildMenuItems()
        {
            return new ArchiveStateMenuItemBuilder(Channel).Build();
        }

        protected override void SubscribeMenuItemEvent()
        {
            base.SubscribeMenuItemEvent();
            // The base wiring runs first, and the archive item key is added on top of it;
            // unsubscribe mirrors the same order.
            SubscribeClickMenuItemEvent("subArchiveSelectionMenu", archiveMenuItem_Click);            
        }

        protected override void UnsubscribeMenuItemEvent()
        {
            base.UnsubscribeMenuItemEvent();
            UnsubscribeClickMenuItemEvent("subArchiveSelectionMenu", archiveMenuItem_Click);            
        }

        /// <summary>
        /// A sender that is not a menu item is logged as an error; a Tag that is not an archive is
        /// ignored. A valid choice replaces the whole selection with a one-element list holding
        /// that archive.
        /// </summary>
        private void archiveMenuItem_Click(object sender, EventArgs e)
        {
            if (!(sender is IMenuItem selectedItem))
            {
                Log.Error($"{nameof(archiveMenuItem_Click)} must be raised {nameof(IMenuItem)} objects only.");
                return;
            }

            if (selectedItem.Tag is IArchiveDataSource selectedArchive)
            {
                Channel.SelectedArchives = new List<IArchiveDataSource> { selectedArchive };
            }
        }
    }
}
