#pragma warning disable 1591
namespace DRAREREX.Framework.UI.Contracts
{
	/// <summary>
	/// Values follow declaration order; only appending keeps the existing numbers stable.
	/// </summary>
	public enum OpenCameraViewMode
	{
		SELECT,
		ZOOM_IN,
		ZOOM_OUT,
        MAP,
        IMMERSION,
        MOMENTQUEST,
        ARCHIVE,
        MARK,
        UNMARK,
        SEARCH,
        LIVE
	}
}
#pragma warning restore 1591
