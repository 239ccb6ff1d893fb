/*
 * Event arguments asking to export one video channel, carrying the camera, its archives,
 * microphone, chosen time, live mode, whether to show a dialog and where the menu sits.
 */
using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    public class ExportSingleChannelEventArgs : EventArgs
    {
        public ICameraAdapter CameraAdapter { get; }
        public IArchiveDataSource[] Archives { get; }
        public IMicrophone Microphone { get; }
        public DateTime SelectedTime { get; }
        public bool IsLive { get; }
        public bool IsShowDialog { get; }
        public Point MenuLocation { get; }

        /// <summary>
        /// Unlike the constructor-set values, IsInstantExport and SnapshotImage stay false and null
        /// until a caller sets them.
        /// </summary>
        public bool IsInstantExport { get; set; }

        public Image SnapshotImage { get; set; }

        /// <summary>
        /// showDialog is stored as IsShowDialog and location as MenuLocation; the archives array is
        /// kept by reference.
        /// </summary>
        public ExportSingleChannelEventArgs(bool isLive, ICameraAdapter cameraAdapter, IArchiveDataSource[] archives, IMicrophone microphone, DateTime selectedTime, bool showDialog, Point location)
        {
            IsLive = isLive;
            CameraAdapter = cameraAdapter;
            Archives = archives;
            Microphone = microphone;
            SelectedTime = selectedTime;
            IsShowDialog = showDialog;
            MenuLocation = location;
        }
    }
}
