/*
 * Tracks the state of archive volumes in the background: each refresh queries the archive for the
 * volumes' statuses, pushes each status to its volume object, mounts volumes that report
 * NeedToMount and starts formatting volumes queued through AddVolumeToFormat. While any queried
 * volume stays in an unfinished state, a one-shot timer re-queries the volumes whose last status
 * still needs attention. Queued candidates, the current cancellation source and the lazily created
 * timer are shared between the caller's thread, the refresh task and the timer thread. A health
 * change from the archive, or a call to RefreshVolumesStatuses, cancels the previous round before
 * starting a new one.
 */
#region

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;
using VolumeStatus = garvito.ngp.BusinessLayer.Archive.VolumeInformation.VolumeStatus;

#endregion

namespace DRAREREX.System.Configuration.Controllers.Archives
{
    public class ArchiveVolumesStateObserver : IDisposable
    {
        /// <summary>
        /// Polling delays in milliseconds. The timer starts at the minimum and grows by the delta
        /// up to the maximum, so the steps are 1000, 2000 and 3000.
        /// </summary>
        private const int MIN_UPDATE_FORMATING_VOLUME_INTERVAL = 1000;
        private const int MAX_UPDATE_FORMATING_VOLUME_INTERVAL = 3000; //3 seconds
        private const int DELTA_UPDATE_FORMATING_VOLUME_INTERVAL = 1000; //1 second

        /// <summary>
        /// Created on first use and restarted after each tick, because the Elapsed handler stops
        /// it.
        /// </summary>
        private global::System.Timers.Timer _updateFormatingVolumesTimer;

        private readonly IArchive _archive;
        private readonly ICommonArchiveTypeDescriptor _descriptor;
        /// <summary>
        /// Volumes waiting to be formatted, keyed by RemoteFile.Path. An entry is removed once
        /// formatting is started or found already running.
        /// </summary>
        private readonly ConcurrentDictionary<string, RemoteFile> _candidateToFormat;

        /// <summary>
        /// Replaced on every parameterless refresh; the refresh task and the timer ticks check it
        /// to stop early.
        /// </summary>
        private CancellationTokenSource _cancellationToken;

        public ArchiveVolumesStateObserver(ICommonArchiveTypeDescriptor descriptor, IArchive archive)
        {
            _descriptor = descriptor;
            _archive = archive;
            _candidateToFormat = new ConcurrentDictionary<string, RemoteFile>();
            _archive.VolumeHealthChanged += archive_VolumeHealthChanged;
        }

        private void archive_VolumeHealthChanged(object sender, VolumeHealthEventArgs e)
        {
            RefreshVolumesStatuses();
        }

        public void RefreshVolumesStatuses()
        {
            // Cancel the previous round so that its task and pending timer ticks return without
            // acting on stale data.
            if (_cancellationToken != null)
            {
                _cancellationToken.Cancel();
                _cancellationToken.Dispose();
            }

            _cancellationToken = new CancellationTokenSource();
            RefreshVolumesStatuses(_descriptor.Volumes.OfType<IUsedArchiveVolume>());
        }

        /// <summary>
        /// Uses the current token source, which the parameterless overload creates.
        /// </summary>
        public void RefreshVolumesStatuses(IEnumerable<IUsedArchiveVolume> volumes)
        {
            // With nothing to query, no task runs and the timer is not started.
            if (!volumes.Any())
            {
                return;
            }

            Log.Info("[ArchiveVolumesStateObserver]: RefreshVolumesStatuses - Get volumes statuses");

            Task
                .Factory
                .StartNew(() => processVolumeStatusesFor(getVolumes(volumes), _cancellationToken.Token),
                          _cancellationToken.Token, TaskCreationOptions.None,
                          TaskScheduler.Default)
                .ContinueWith(task =>
                    {
                        if (task.Exception != null)
                        {
                            Guard.RegisterException(task.Exception, "[ArchiveVolumesStateObserver]: RefreshVolumesStatuses");
                        }
                    }, CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.Default);
        }

        private void processVolumeStatusesFor(IDictionary<RemoteFile, IUsedArchiveVolume> volumes, CancellationToken token)
        {
            if (token.IsCancellationRequested)
            {
                return;
            }

            //Сообщаем текущие состояния томов
            IEnumerable<VolumeStatusInformation> volumesInfo = _archive.QueryVolumesStatuses(volumes.Keys);
            // If the archive returns fewer statuses than were asked for, polling continues. For
            // example, three keys and two statuses set it to true.
            bool isContinue = volumesInfo.Count() != volumes.Keys.Count;

            foreach (VolumeStatusInformation statusInfo in volumesInfo)
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                Log.Info(
                    "[ArchiveVolumesStateObserver]: processVolumeStatusesFor - For <{0}> remote file received status <{1}> and progress<{2}>",
                                                   statusInfo.RemoteFile.Path,
                    statusInfo.Status,
                    statusInfo.Progress);

                // Candidates are mapped to null in the dictionary, so only real volume objects get
                // the status.
                tryToUpdateStatus(statusInfo, volumes);

                // A path queued for formatting takes the formatting branch even if it is also a
                // used volume. Any branch that returns true keeps the timer going.
                if (_candidateToFormat.ContainsKey(statusInfo.RemoteFile.Path))
                {
                    isContinue |= processStatusForFormattingVolume(statusInfo, volumes);
                }
                else
                {
                    isContinue |= processStatusForUsedVolume(statusInfo);
                }
            }

            if (token.IsCancellationRequested)
            {
                return;
            }

            if (isContinue)
            {
                // Runs only after the whole batch, so one query round starts at most one timer
                // run.
                startUpdateFormatingVolumesTimer();
            }
        }

        private bool processStatusForUsedVolume(VolumeStatusInformation statusInfo)
        {
            switch (statusInfo.Status)
            {
                // The mount is attempted on every poll that still sees NeedToMount; failures are
                // logged and polling continues.
                case VolumeStatus.NeedToMount:
                    try
                    {
                        _archive.MountVolume(statusInfo.RemoteFile);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "[ArchiveVolumesStateObserver]: processVolumeStatusesFor");
                    }

                    return true;
                case VolumeStatus.Formatting:
                    RemoteFile file;
                    _candidateToFormat.TryRemove(statusInfo.RemoteFile.Path, out file);
                    return true;
                case VolumeStatus.Unknown:
                    return true;
                // Any other status, for example Used, asks for no further polling.
                default:
                    return false;
            }
        }

        private bool processStatusForFormattingVolume(VolumeStatusInformation statusInfo, IDictionary<RemoteFile, IUsedArchiveVolume> volumes)
        {
            RemoteFile file;

            switch (statusInfo.Status)
            {
                case VolumeStatus.NeedToMount:
                case VolumeStatus.Unusable:
                case VolumeStatus.NotExistsInDevice:
                case VolumeStatus.NeedToMakeDamageControl:
                    //start formatting
                    if (!_candidateToFormat.TryRemove(statusInfo.RemoteFile.Path, out file))
                    {
                        break;
                    }
                    try
                    {
                        _archive.FormatVolume(statusInfo.RemoteFile);
                        //formatting started
                        tryToUpdateStatus(new VolumeStatusInformation(statusInfo.RemoteFile, VolumeStatus.Formatting),
                                          volumes);

                        Log.Debug("[ArchiveVolumesStateObserver]: processStatusForFormattingVolume - Start formatting volume <{0}>",
                                  statusInfo.RemoteFile.Path);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "[ArchiveVolumesStateObserver]: processStatusForFormattingVolume - Error to format volume <{0}>",
                                                       statusInfo.RemoteFile.Path);
                    }
                    break;
                case VolumeStatus.Used:
                    //something was wrong. this volume was formatted, but archive has it again.
                    _candidateToFormat.TryRemove(statusInfo.RemoteFile.Path, out file);
                    return false;
                case VolumeStatus.Formatting:
                    //formatting. just take latest status
                    _candidateToFormat.TryRemove(statusInfo.RemoteFile.Path, out file);
                    break;
            }

            // Statuses not listed, and a candidate already removed, keep polling. An unlisted
            // status leaves the candidate queued for the next tick.
            return true;
        }

        private void tryToUpdateStatus(VolumeStatusInformation statusInfo, IDictionary<RemoteFile, IUsedArchiveVolume> volumes)
        {
            IUsedArchiveVolume archiveVolume;

            if (volumes.TryGetValue(statusInfo.RemoteFile, out archiveVolume) && archiveVolume != null)
            {
                // Lookup uses RemoteFile equality, not the path key of the candidate dictionary.
                CallHelper.AsyncInvoke(() => archiveVolume.SetStatus(statusInfo.Status, statusInfo.Progress, statusInfo.Usage));
            }
        }

        private void startUpdateFormatingVolumesTimer()
        {
            Log.Debug("[ArchiveTypeDescriptor]: startUpdateFormatingVolumesTimer");

            if (_updateFormatingVolumesTimer == null)
            {
                _updateFormatingVolumesTimer = new global::System.Timers.Timer(MIN_UPDATE_FORMATING_VOLUME_INTERVAL);
                _updateFormatingVolumesTimer.Elapsed += updateFormatingVolumesTimer_Elapsed;
            }

            // An enabled timer is left alone, so repeated calls do not reset its countdown.
            if (!_updateFormatingVolumesTimer.Enabled)
            {
                // The delay grows only while no formatting is pending. From 1000 it goes to 2000,
                // then 3000, then stays at 3000. Once raised, it does not fall back when
                // candidates appear.
                if (!_candidateToFormat.Any() && _updateFormatingVolumesTimer.Interval < MAX_UPDATE_FORMATING_VOLUME_INTERVAL)
                {
                    _updateFormatingVolumesTimer.Interval += DELTA_UPDATE_FORMATING_VOLUME_INTERVAL;
                }

                _updateFormatingVolumesTimer.Start();
            }
        }

        /// <summary>
        /// Reads the status last pushed by tryToUpdateStatus, so volumes that reached a settled
        /// state drop out of later polls.
        /// </summary>
        private IEnumerable<IUsedArchiveVolume> getVolumesThatNeedToUpdate()
        {
            return _descriptor.Volumes.OfType<IUsedArchiveVolume>().Where(vol => vol.Status == VolumeStatus.Formatting ||
                                                                                 vol.Status == VolumeStatus.Unknown ||
                                                                                 vol.Status == VolumeStatus.NeedToMakeDamageControl ||
                                                                                 vol.Status == VolumeStatus.NeedToMount ||
                                                                                 vol.Status == VolumeStatus.Error);
        }

        private IDictionary<RemoteFile, IUsedArchiveVolume> getVolumes(IEnumerable<IUsedArchiveVolume> usedVolumes)
        {
            var result = new Dictionary<RemoteFile, IUsedArchiveVolume>(usedVolumes.Count());

            // Takes a snapshot of the queue so that concurrent AddVolumeToFormat calls cannot
            // change it during the loop.
            foreach (var volume in _candidateToFormat.Values.ToList())
            {
                result.Add(volume, null);
            }

            foreach (var volume in usedVolumes)
            {
                // An indexer rather than Add, so a used volume with the same file replaces its
                // null candidate entry.
                result[volume.File] = volume;
            }
            return result;
        }

        private void updateFormatingVolumesTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopped first so each start gives a single tick. processVolumeStatusesFor restarts
            // the timer if polling must go on.
            _updateFormatingVolumesTimer.Stop();

            if (_cancellationToken.IsCancellationRequested)
            {
                return;
            }

            processVolumeStatusesFor(getVolumes(getVolumesThatNeedToUpdate()), _cancellationToken.Token);
        }

        public void Dispose()
        {
            _archive.VolumeHealthChanged -= archive_VolumeHealthChanged;
            StopUpdateVolumes();
        }

        public void AddVolumeToFormat(RemoteFile remoteFile)
        {
            // Re-adding a path replaces the stored file. The candidate is acted on only at the
            // next refresh or timer tick.
            _candidateToFormat[remoteFile.Path] = remoteFile;
        }

        public void StopUpdateVolumes()
        {
            if (_cancellationToken != null)
            {
                // The source is cancelled but not disposed here; the next parameterless refresh
                // disposes it and creates a new one, which resumes polling.
                _cancellationToken.Cancel();
            }

            if (_updateFormatingVolumesTimer != null)
            {
                _updateFormatingVolumesTimer.Stop();
            }
        }
    }
}
