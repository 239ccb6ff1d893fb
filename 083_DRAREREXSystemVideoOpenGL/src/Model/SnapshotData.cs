/*
 * Holds a snapshot bitmap waiting to be loaded and the last loaded one, with that snapshot's time
 * and archive. Dispose releases both bitmaps and resets all four properties.
 */
using System;
using System.Drawing;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.OpenGL.Model
{
    public class SnapshotData : IDisposable
    {
        #region Properties

        public Bitmap SnapshotToLoad { get; set; }

        public Bitmap LastLoadedSnapshot { get; set; }

        public DateTime LastLoadedSnapshotTime { get; set; }

        public IArchive LastLoadedSnapshotArchive { get; set; }

        #endregion

        #region IDiposable implementation

        public void Dispose()
        {
            // Each property is nulled after disposal, so calling Dispose again skips the bitmaps
            // instead of disposing them twice.
            if (SnapshotToLoad != null)
            {
                SnapshotToLoad.Dispose();
                SnapshotToLoad = null;
            }

            if (LastLoadedSnapshot != null)
            {
                LastLoadedSnapshot.Dispose();
                LastLoadedSnapshot = null;
            }

            // Resetting the time and archive leaves no record of a snapshot that no longer exists.
            LastLoadedSnapshotTime = DateTime.MinValue;
            LastLoadedSnapshotArchive = null;
        }

        #endregion
    }
}
