/*
 * Event data for a snapshot export: a camera adapter, the selected time, a frozen frame image and
 * an archive, all fixed at construction.
 */
using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    public class ExportToSnapshotEventArgs : EventArgs
    {
        public ICameraAdapter CameraAdapter { get; private set; }

        public DateTime SelectedTime { get; private set; }

        public Bitmap VideoFreezeImage { get; private set; }

        public IArchive Archive { get; private set; }

        /// <summary>
        /// Stores the arguments as passed, with no null checks. The Bitmap reference is kept, not
        /// copied, so the sender and the handlers share one image object.
        /// </summary>
        public ExportToSnapshotEventArgs(ICameraAdapter cameraAdapter, DateTime selectedTime, Bitmap videoFreezeImage, IArchive archive)
        {
            CameraAdapter = cameraAdapter;
            SelectedTime = selectedTime;
            VideoFreezeImage = videoFreezeImage;
            Archive = archive;
        }
    }
}
