/*
 * Immutable per-viewport archive record status: whether the record is absent and whether access to
 * it is restricted.
 */
namespace DRAREREX.System.Video.Contracts.Model
{
	public class ArchiveRecordStatus
	{
		public int ViewportId { get; }
		public bool IsAbsent { get; }
		public bool IsAccessRestricted { get; }

		public ArchiveRecordStatus(int viewportId, bool isAbsent, bool isAccessRestricted)
		{
			ViewportId = viewportId;
			IsAbsent = isAbsent;
			IsAccessRestricted = isAccessRestricted;
		}
	}
}
