using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Mmexport;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Export;
using DRAREREX.System.Video.Contracts.Model;
using ICSharpCode.SharpZipLib.Zip;

namespace DRAREREX.System.Video.OpenGL.Export
{
    /// <summary>
    /// One export job: the session controller that the subclass makes for the first request's file path is started,
    /// then polled once a second (ArchiveActionProcessAdapter) until the session is completed and, where the file is
    /// made on the server, downloaded; the files it wrote are then the job's result, or, for a protected export, the
    /// zip they are packed into under the request's password.
    /// </summary>
    public abstract class ExportProcessAdapter : ArchiveActionProcessAdapter, IExportProcessAdapter, IExportSessionErrorHandler
    {
        private const int COMPLETED_PERCENT = 100;
        private readonly Stopwatch _elapsed = new Stopwatch();
        private IExportSessionController _controller;
        private bool _isDownloadStarted;

        protected ExportProcessAdapter(IExportToFileRequest[] requests)
        {
            ExportRequests = requests;
            ActionRequest = requests.First();
        }

        protected IExportToFileRequest[] ExportRequests { get; }

        public IExportToFileRequest ActionRequest { get; }

        public IList<Result.Types.File> Files { get; private set; }

        public bool IsStarted { get; private set; }

        public int ActionPercent { get; private set; }

        public TimeSpan ActionElapsed => _elapsed.Elapsed;

        public bool ProtectionIsStarted { get; private set; }

        public bool IsNeedToProtect => ActionRequest.IsNeedToProtect;

        public bool IsVideoFragment => ActionRequest.IsVideoFragment;

        public bool Canceled { get; set; }

        public string FullFilePath => Files?.FirstOrDefault()?.Path ?? ActionRequest.ExportFilePath;

        public int ProtectPercent { get; private set; }

        public TimeSpan ProtectRemaining { get; private set; }

        public virtual bool IsLocalExport => false;

        protected abstract IExportSessionController CreateExportController(string exportFilePath);

        public Task ExecuteAsync(CancellationToken token = default)
        {
            // Started one polling interval after this returns, not awaited: the caller subscribes to the job's events only
            // once it has the adapter (ExportToFileProcessor, then ExportPanelController), and a session that fails or ends
            // at once (an interval with nothing recorded, an instant snapshot) would otherwise report to no one.
            Task.Delay(TimeSpan.FromSeconds(1), token).ContinueWith(_ =>
            {
                if (IsActionFinish)
                    return;
                try
                {
                    _controller = CreateExportController(ActionRequest.ExportFilePath);
                    _elapsed.Start();
                    _controller.Start();
                    IsStarted = true;
                    StartProcessing();
                }
                catch (Exception e)
                {
                    Log.Error(e, "Export could not be started");
                    finish();
                    OnErrorOccurred(e.Message);
                }
            }, token, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default);
            return Task.CompletedTask;
        }

        /// <summary>
        /// The session's progress is the place of its last frame in the exported interval; once the session is
        /// completed, the download (none for a file written here) brings the files.
        /// </summary>
        public override void Update()
        {
            if (!IsStarted || IsActionFinish)
            {
                return;
            }

            var state = _controller.GetSessionState();
            if (state.State_ != EState.Completed)
            {
                var selection = ActionRequest.CurrentSelection;
                if (state.LastFrameTimestamp.TryParseTimestamp(out var lastFrame) && selection.End > selection.Begin)
                {
                    ActionPercent = (int)Math.Max(0, Math.Min(COMPLETED_PERCENT - 1,
                        (lastFrame.ToLocalTime() - selection.Begin).TotalMilliseconds * 100.0 / (selection.End - selection.Begin).TotalMilliseconds));
                }
                return;
            }

            if (state.Result == null || !state.Result.Succeeded)
            {
                finish();
                OnErrorOccurred();
                return;
            }

            if (!_isDownloadStarted)
            {
                _isDownloadStarted = true;
                _controller.StartDownload();
            }

            var download = _controller.GetDownloadState();
            if (download.Aborted)
            {
                finish();
                OnErrorOccurred();
            }
            else if (download.State == EState.Completed && IsNeedToProtect)
            {
                protect(download.Files);
            }
            else if (download.State == EState.Completed)
            {
                Files = download.Files;
                ActionPercent = COMPLETED_PERCENT;
                finish();
                OnCompleted();
            }
        }

        public void Stop()
        {
            if (IsStarted && !IsActionFinish)
            {
                _controller.StopDownload();
                _controller.Stop();
            }
            finish();
        }

        public void Complete()
        {
            Stop();
        }

        public void OnError(string message)
        {
            OnErrorOccurred(message);
        }

        public override void Dispose()
        {
            Stop();
            base.Dispose();
            _controller?.Dispose();
        }

        /// <summary>
        /// Packs the written files, once, into one zip (the export file path with the request's "zip" extension),
        /// encrypted under the request's password (the zip's standard encryption), and removes them; the progress is
        /// the share of bytes packed, the time left follows from it. The zip is then the job's result.
        /// </summary>
        private void protect(IList<Result.Types.File> files)
        {
            if (ProtectionIsStarted)
            {
                return;
            }

            ProtectionIsStarted = true;
            ActionPercent = COMPLETED_PERCENT;
            Task.Run(() =>
            {
                try
                {
                    var zipPath = ActionRequest.ExportFilePath + "." + ActionRequest.ExportFileExtension;
                    long total = files.Sum(file => new FileInfo(file.Path).Length), packed = 0;
                    var elapsed = Stopwatch.StartNew();
                    var buffer = new byte[81920];
                    using (var zip = new ZipOutputStream(File.Create(zipPath)) { Password = ActionRequest.Password })
                    {
                        foreach (var file in files)
                        {
                            zip.PutNextEntry(new ZipEntry(Path.GetFileName(file.Path)));
                            using (var input = File.OpenRead(file.Path))
                            {
                                for (int read; (read = input.Read(buffer, 0, buffer.Length)) > 0;)
                                {
                                    zip.Write(buffer, 0, read);
                                    packed += read;
                                    ProtectPercent = (int)(packed * 100 / total);
                                    ProtectRemaining = TimeSpan.FromTicks(elapsed.Elapsed.Ticks * (total - packed) / packed);
                                }
                            }
                        }
                    }

                    files.ForEach(file => File.Delete(file.Path));
                    Files = new List<Result.Types.File> { new Result.Types.File { Path = zipPath, Size = (ulong)new FileInfo(zipPath).Length, MimeType = "application/zip" } };
                    ProtectPercent = COMPLETED_PERCENT;
                    finish();
                    OnCompleted();
                }
                catch (Exception e)
                {
                    Log.Error(e, "Export could not be protected");
                    finish();
                    OnErrorOccurred(e.Message);
                }
            });
        }

        private void finish()
        {
            IsActionFinish = true;
            _elapsed.Stop();
        }
    }
}
