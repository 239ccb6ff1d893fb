/*
 * Carries an open-camera request from a watcher to its subscribers: the camera, an optional view
 * mode, archive position and query, the EnsureLayoutTabOpened flag, and the target monitor number.
 * Values are fixed at construction and nothing is checked, so Camera may be null.
 */
using System;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.Application.Common.LayoutSwitcher
{
    public class OpenCameraRequestedEventArgs: EventArgs
    {
        public OpenCameraViewMode? ViewMode { get; private set; }

        public DateTime? ArchivePosition { get; private set; }

        public ICameraAdapter Camera { get; private set; }

        public string Query { get; private set; }

        public bool EnsureLayoutTabOpened { get; private set; }

        public int MonitorNumber { get; }

        public OpenCameraRequestedEventArgs(ICameraAdapter camera, OpenCameraViewMode? viewMode, DateTime? archivePosition, string query, bool ensureLayoutTabOpened, int monitorNumber)
        {
            Camera = camera;
            ViewMode = viewMode;
            ArchivePosition = archivePosition;
            Query = query;
            EnsureLayoutTabOpened = ensureLayoutTabOpened;
            MonitorNumber = monitorNumber;
        }
    }
}
