namespace Norvivio.Bl.Maps
{
    public sealed partial class MapProvider
    {
        /// <summary>
        /// Older contract's field (MapProviderDescriptor.Copyright), for its caller (042 ControllableMapViewController,
        /// the map's copyright line): the current message carries no copyright, so it stays empty unless set.
        /// </summary>
        public string Copyright { get; set; }
    }
}
