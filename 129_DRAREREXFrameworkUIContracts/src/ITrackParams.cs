/*
 * Flags for which data a track has: archive, alerts, journal, extended data, detector events.
 */
namespace DRAREREX.Framework.UI.Contracts
{
    public interface ITrackParams
    {
        bool HasArchive { get; }
        bool HasAlerts { get; }
        bool HasJournal { get; }
        bool HasExtendedData { get; }
		bool HasDetectorEvents { get; }
    }
}
