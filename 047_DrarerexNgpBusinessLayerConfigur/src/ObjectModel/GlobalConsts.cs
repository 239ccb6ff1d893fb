namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    /// <summary>Object type names of the platform that the units create.</summary>
    internal static class GlobalConsts
    {
        /// <summary>The audio-file player's type, as AVIFilePlayerUnit's NgpApplication attribute names it.</summary>
        public const string AVI_FILE_PLAYER = "AVIFilePlayer";
    }
}
