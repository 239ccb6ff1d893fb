/*
 * Performs an instant export by writing an in-memory image to disk as a JPEG inside Start. Start
 * also fills the session and download states with the written file. The download calls do nothing,
 * because the file already exists once Start returns. Dispose releases the image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using Norvivio.Bl.Mmexport;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.System.Video.OpenGL.Export
{
    public sealed class InstantExportController : IExportSessionController
    {
        private static ILogger Log => Framework.BaseUtils.Logging.Log.WithContext<InstantExportController>();

        private Image _image;
        private readonly string _exportFilePath;
        private readonly State _state;
        private readonly DownloadState _downloadState;

        public InstantExportController(Image image, string exportFilePath)
        {
            _image = image;
            _exportFilePath = exportFilePath;
            // Result starts as not succeeded, so a caller reading the state after a failed Start
            // sees no success.
            _state = new State
            {
                Result = new Result
                {
                    Succeeded = false
                }
            };
            _downloadState = new DownloadState
            {
                Files = new List<Result.Types.File>()
            };
        }

        public void Start()
        {
            try
            {
                // This is set before saving. If Save throws, the session stays in Downloading with
                // Succeeded false, and the exception is logged and rethrown to the caller.
                _state.State_ = EState.Downloading;
                _image.Save(_exportFilePath, ImageFormat.Jpeg);
                Log.Info($"Instant snapshot has been successfully saved to '{_exportFilePath}'");
                // One file record is shared by the download state and the session result.
                var exportFile = new Result.Types.File { Path = _exportFilePath };
                _downloadState.Files.Add(exportFile);
                _downloadState.State = EState.Completed;
                _state.State_ = EState.Completed;
                _state.Result.Files.Add(exportFile);
                _state.Result.Succeeded = true;
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to export selected tracking object image.");
                throw;
            }
        }

        public void Stop()
        {
            // Only marks the session complete, since nothing is running that could be cancelled.
            _state.State_ = EState.Completed;
        }

        public State GetSessionState()
        {
            return _state;
        }

        public void StartDownload() { }

        public void StopDownload() { }

        public DownloadState GetDownloadState()
        {
            return _downloadState;
        }

        public void Dispose()
        {
            // Nulling the field makes a second Dispose do nothing.
            _image?.Dispose();
            _image = null;
        }
    }
}
