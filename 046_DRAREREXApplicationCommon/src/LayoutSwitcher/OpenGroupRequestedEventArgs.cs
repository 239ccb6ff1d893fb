/*
 * Carries an open-group request: the group name, an optional view mode and archive position, and
 * the monitor number. All are set once in the constructor and passed through unchecked.
 */
using System;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Application.Common.LayoutSwitcher
{
    public class OpenGroupRequestedEventArgs : EventArgs
    {
        public OpenCameraViewMode? ViewMode { get; private set; }

        public DateTime? ArchivePosition { get; private set; }

        public string Group { get; private set; }

        public int MonitorNumber { get; }

        public OpenGroupRequestedEventArgs(string group, OpenCameraViewMode? viewMode, DateTime? archivePosition, int monitorNumber)
        {
            Group = group;
            ViewMode = viewMode;
            ArchivePosition = archivePosition;
            MonitorNumber = monitorNumber;
        }
    }
}
