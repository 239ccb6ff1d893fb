using System;
using System.Collections.Generic;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.Application.Common
{
    /// <summary>
    /// Keeps the archive timeline's range and selection per video channel (written from its caller, the
    /// root-level BaseFormController): the one shown is saved when another channel is selected and restored when
    /// its channel is selected again.
    /// </summary>
    public sealed class SelectionChangeStrategyByVideoChannels : IDisposable
    {
        private readonly IVideoChannelCollection _channels;
        private readonly IArchiveController _archiveController;
        private readonly Dictionary<int, StoredSettings> _settings = new Dictionary<int, StoredSettings>();

        public SelectionChangeStrategyByVideoChannels(IVideoChannelCollection channels, IArchiveController archiveController)
        {
            _channels = channels.ArgumentNotNull(nameof(channels));
            _archiveController = archiveController.ArgumentNotNull(nameof(archiveController));
            _channels.SelectedChannelChanging += channels_SelectedChannelChanging;
            _channels.SelectedChannelChanged += channels_SelectedChannelChanged;
        }

        private void channels_SelectedChannelChanging(object sender, DataEventArgs<int> e)
        {
            if (_channels.SelectedChannel != null)
            {
                _settings[_channels.SelectedChannel.ChannelId] = _archiveController.SaveRangeAndSelection();
            }
        }

        private void channels_SelectedChannelChanged(object sender, DataEventArgs<int> e)
        {
            if (_channels.SelectedChannel != null && _settings.TryGetValue(_channels.SelectedChannel.ChannelId, out StoredSettings settings))
            {
                _archiveController.RestoreRangeAndSelection(ref settings);
            }
        }

        public void Dispose()
        {
            _channels.SelectedChannelChanging -= channels_SelectedChannelChanging;
            _channels.SelectedChannelChanged -= channels_SelectedChannelChanged;
        }
    }
}
