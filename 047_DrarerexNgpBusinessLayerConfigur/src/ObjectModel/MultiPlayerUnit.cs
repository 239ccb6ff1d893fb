/*
 * Manages a variable-length group of AVI file players as one configurable object, with one player
 * unit for each entry of AudioFiles. Growing the list creates new players through lazy wrappers,
 * and shrinking it moves the trailing players into a pending-delete list. Save writes the
 * remaining players first, then stops and deletes the pending ones on the server. Enabled,
 * DisplayName and DisplayNameShort are read from the first player and written to every player, so
 * an empty group reads as disabled with empty names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using garvito.ngp.Common;
using garvito.ngp.Common.Logging;
using ConfiguratorInterface;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    public sealed class MultiPlayerUnit : BaseUnit
    {
        private readonly GuiClient.AdminClientHelper _adminHelper;
        private readonly string _linkedComponent;
        private readonly string _eventChannel;
        private IList<garvito.ngp.Common.Lazy<AVIFilePlayerUnit>> _players = new List<garvito.ngp.Common.Lazy<AVIFilePlayerUnit>>();
        /// <summary>
        /// Holds players removed from AudioFiles until the next Save, which stops, deletes and
        /// disposes them and then clears this list.
        /// </summary>
        private IList<garvito.ngp.Common.Lazy<AVIFilePlayerUnit>> _deletes = new List<garvito.ngp.Common.Lazy<AVIFilePlayerUnit>>();
        public MultiPlayerUnit(GuiClient.AdminClientHelper adminHelper, string linkedComponent, string eventChannel):
            base(null)
        {
            _adminHelper = adminHelper;
            _linkedComponent = linkedComponent;
            _eventChannel = eventChannel;
        }

        [Browsable(false)]
        public IList<garvito.ngp.Common.Lazy<AVIFilePlayerUnit>> Players
        {
            get { return _players; }
        }

        /// <summary>
        /// Gets or sets list of comma- delimited audio file names (full path).
        /// </summary>
        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("AVIFilePlayerUnit_AudioFiles")]
        [LocalizedDescription("AVIFilePlayerUnit_AudioFilesDescription")]
        [DefaultValue(new string[]{})]
        public string[] AudioFiles
        {
            get { return _players.Select(p => p.Value.AudioFile).ToArray(); }
            set
            {
                if (AudioFiles == value) return; 
                Log.Info("{0}", string.Join(",", value));

                // Trims from the end down to the new length: with 4 players and 2 files, indexes 3
                // and then 2 move to _deletes, leaving players 0 and 1.
                for (int index = _players.Count - 1; index >= value.Length; --index)
                {
                    var player = _players[index];
                    _deletes.Add(player);
                    _players.RemoveAt(index);
                }

                // The count is taken after trimming, so indexes below it reuse existing players
                // and the rest get new ones: with 2 players and 3 files, files 0 and 1 overwrite a
                // path only when it differs, and file 2 creates a player.
                var count = _players.Count;
                for (int i = 0; i < value.Length; ++i)
                {
                    if (i < count)
                    {
                        if (value[i] != _players[i].Value.AudioFile)
                        {
                            _players[i].Value.AudioFile = value[i];
                        }
                    }
                    else
                    {
                        // Each new player is built with isCreation set, so it does not load from
                        // the server, and its state control name comes from a freshly suggested
                        // object id.
                        garvito.ngp.Common.Lazy<AVIFilePlayerUnit> item = new garvito.ngp.Common.Lazy<AVIFilePlayerUnit>( () => 
                                    new AVIFilePlayerUnit(_adminHelper, string.Format("{0}/StateControl", createPlayerUid(GlobalConsts.AVI_FILE_PLAYER)), _linkedComponent, _eventChannel, true));
                        // Enabled is read before the new item is added, so the player copies the
                        // first existing player's state; if the group was empty, it starts
                        // disabled.
                        item.Value.Enabled = Enabled;
                        item.Value.AudioFile = value[i];
                        _players.Add(item);
                    }
                }
                OnPropertyChanged("AudioFiles");
                SetDirty();
            }
        }

        /// <summary>
        /// Asks the configuration repository for a new id for the given type and builds a name of
        /// the form hosts/&lt;parent of the linked component&gt;/&lt;type&gt;.&lt;id&gt;.
        /// </summary>
        private string createPlayerUid(string ngpTypeName)
        {
            string id = String.Empty;

            _adminHelper.ConfigRepository.ExecuteMethod((repo) =>
            {
                id = repo.SuggestObjectId(ngpTypeName);
            });

            return String.Format("hosts/{0}/{1}.{2}", ObjectName.Parse(_linkedComponent).ObjectParent, ngpTypeName, id);
        }

        [Browsable(false)]
        public override bool Enabled
        {
            get
            {
                if (_players.Count == 0)
                {
                    return false;
                }
                else
                {
                    return _players.First().Value.Enabled;
                }
            }

            set
            {
                foreach (var player in _players)
                {
                    player.Value.Enabled = value;
                }
            }
        }

        /// <summary>
        /// Compares only against the first player's state, then forwards the new state to each
        /// player's SilentEnable, which skips any player already in that state.
        /// </summary>
        public void SilentEnable(bool state)
        {
            if (state == Enabled)
            {
                return;
            }

            foreach (var player in _players)
            {
                player.Value.SilentEnable(state);
            }
        }

        public override string DisplayName
        {
            get
            {
                if (_players.Count == 0)
                {
                    return string.Empty;
                }
                else
                {
                    return _players.First().Value.DisplayName;
                }
            }

            set
            {
                foreach (var player in _players)
                {
                    player.Value.DisplayName = value;
                }
            }
        }

        public override string DisplayNameShort
        {
            get
            {
                if (_players.Count == 0)
                {
                    return string.Empty;
                }
                else
                {
                    return _players.First().Value.DisplayNameShort;
                }
            }

            set
            {
                foreach (var player in _players)
                {
                    player.Value.DisplayNameShort = value;
                }
            }
        }

        public override void Save()
        {
            foreach (var player in _players)
            {
                player.Value.Save();
            }

            // Deletion runs after the kept players are saved. An OperationFailed from stopping or
            // deleting is logged and the player is still disposed; any other exception leaves
            // _deletes uncleared.
            foreach (var player in _deletes)
            {
                try
                {
                    _adminHelper.ExecutionManager.Stop(player.Value.GetUid(), false);
                    _adminHelper.DeleteObject(player.Value.GetUid());
                }
                catch (garvito.ru.InfraServer.ExecutionManager_package.OperationFailed ex)
                {
                    Log.Error(ex, string.Empty);
                }
                player.Value.Dispose();
            }
            _deletes.Clear();
        }

        public override void Load()
        {
            foreach (var player in _players)
            {
                try
                {
                    // A failure in one player is logged so that the remaining players still load.
                    player.Value.Load();
                }
                catch (Exception ex)
                {
                    garvito.ngp.Common.Logging.Log.Error(ex);
                }
            }
        }

        protected override void dispose(bool disposing)
        {
            // Disposes only items whose IsAcquired is set, so disposal does not go through Value
            // on the others.
            foreach (var unit in _players)
            {
                if (unit.IsAcquired)
                {
                    unit.Value.Dispose();
                }
            }
        }
    }
}
