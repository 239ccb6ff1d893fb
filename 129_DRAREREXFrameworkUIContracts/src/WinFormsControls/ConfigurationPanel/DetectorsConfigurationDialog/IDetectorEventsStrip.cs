/*
 * Describes a detector event strip. Events are added or updated with a snapshot, frames are
 * replaced by event id, and BeginUpdate and EndUpdate bracket changes.
 */
using System;
using System.Drawing;


namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog
{
    public interface IDetectorEventsStrip
    {
        bool AddOrUpdateEvent(DetectorEventSnapshot eventSnapshot, Bitmap snapshot, bool isSnapshotEmpty);
        void BeginUpdate();
        void EndUpdate();
        void UpdateEventFrame(Guid eventId, Bitmap snapshot);
        void Reset();
    }
}
