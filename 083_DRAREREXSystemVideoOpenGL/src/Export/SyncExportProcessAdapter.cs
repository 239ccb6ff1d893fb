/*
 * Saves an in-memory bitmap to a file as a one-shot export, optionally watermark-signs the file,
 * and then raises ExportCompleted. IsStarted guards Execute so the save runs once per start.
 * Update only delegates to Execute, and Stop clears the flag so a later Execute saves again.
 * Percent goes from 0 to 100 only when saving and any requested signing finish, and IsExportFinish
 * reads it. The video-related members return fixed values: no video data, no archive and viewport
 * -1.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.System.Video.Contracts.Export;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.OpenGL.Export
{
    public class SyncExportProcessAdapter : IExportProcessAdapter, ICommand
    {
        /// <summary>
        /// Percent value meaning that both saving and optional signing are done; IsExportFinish
        /// tests Percent against it with &gt;=.
        /// </summary>
        private const int EXPORT_SIGNING_COMPLETED_VALUE = 100;

        private readonly Bitmap _imageToSave;
        private readonly bool _isNeedSignature;

        /// <summary>
        /// Camera adapter, path and bitmap are null-checked. The time range is stored as given and
        /// is used only in Execute's log line.
        /// </summary>
        public SyncExportProcessAdapter(ICameraAdapter cameraAdapter, TimeRange currentSelection, string exportFilePath, Bitmap imageToSave, bool isNeedSignature)
        {
            CameraAdapter = Guard.ArgumentNotNull(cameraAdapter, "cameraAdapter");
            ExportFilePath = Guard.ArgumentNotNull(exportFilePath, "exportFilePath");
            Log.Debug("[SyncExportProcessAdapter] ExportFilePath = {0}", exportFilePath);
            _imageToSave = Guard.ArgumentNotNull(imageToSave, "imageToSave");
            CurrentSelection = currentSelection;
            _isNeedSignature = isNeedSignature;
            Percent = 0;
       }

        public bool IsStarted { get; private set; }

        public IVideoData VideoData { get { return null; } }
        public bool IsVideoFragment { get { return false; } }

        public short ViewportId
        {
            get { return -1; }
        }

        public void Update()
        {
            Execute();
        }

        public void Execute()
        {
            // Repeated Update or Execute calls save the file only once until Stop resets the flag.
            if (!IsStarted)
            {
                IsStarted = true;

                try
                {
                    // Stays empty in the log when no business layer provider is registered.
                    string userName = string.Empty;
                    IBusinessLayerProvider businessLayerProvider = ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>();
                    if (businessLayerProvider != null)
                    {
                        userName = businessLayerProvider.SecurityManager.CurrentUser.Name;
                    }
                    
                    Log.Info("[ExportProcess]: user '{0}' start export from camera '{1}' with time range ({2}, {3})",
                        userName, CameraAdapter.DisplayIdWithName,
                        CurrentSelection.Begin, CurrentSelection.End);
                    // A null format, from an unknown extension, falls back to the single-argument
                    // Save overload.
                    ImageFormat imageFormat = getImageFormat(ExportFilePath);
                    if (imageFormat != null)
                    {
                        _imageToSave.Save(ExportFilePath, imageFormat);
                    }
                    else
                    {
                        _imageToSave.Save(ExportFilePath);
                    }
                    // Signing works on the file already written, so it must follow Save.
                    if (_isNeedSignature)
                    {
                        WatermarkSignature.SignFile(ExportFilePath);
                    }
                    // Set only after save and signing return; a caught ExternalException leaves
                    // Percent at 0, so IsExportFinish stays false.
                    Percent = EXPORT_SIGNING_COMPLETED_VALUE;
                }
                catch (global::System.Runtime.InteropServices.ExternalException ex)
                {
                    Guard.LogAndFail("[SyncExportProcessAdapter]: Execute - External exception occured when save and sign image. {0}", ex);
                }

                // Sits after the try/catch, so a caught save or sign failure does not by itself
                // stop the event.
                onExportCompleted();
            }
        }

        public void Stop()
        {
            IsStarted = false;
        }

        public event EventHandler ExportCompleted;

        public ICameraAdapter CameraAdapter { get; private set; }
        public IArchive Archive { get { return null; } }
        public TimeRange CurrentSelection { get; private set; }
        public string ExportFilePath { get; private set; }
        public int Percent { get; private set; }
        public bool IsExportFinish { get { return (Percent >= EXPORT_SIGNING_COMPLETED_VALUE); } }
        public bool IsMatchRequestedFrame { get { return true; } }

        private static ImageFormat getImageFormat(string path)
        {
            // Lower-casing makes ".PNG" or ".Jpg" match. A path with no extension gives an empty
            // string and so reaches the default case.
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".png": return ImageFormat.Png;
                case ".jpg":
                case ".jpeg": return ImageFormat.Jpeg;
                case ".bmp": return ImageFormat.Bmp;
                case ".gif": return ImageFormat.Gif;
                case ".tif":
                case ".tiff": return ImageFormat.Tiff;
                default: return null;
            }
        }

        private void onExportCompleted()
        {
            // Copying the delegate to a local keeps the null check and the call on the same
            // handler list if a subscriber detaches between them.
            EventHandler handler = ExportCompleted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
