namespace DRAREREX.System.Map
{
	/// <summary>
	/// Ids of the geo map providers whose logo the map view shows (upper case, as the map's ProviderId is kept).
	/// </summary>
	internal static class Guids
	{
		public const string GoogleMapProviderId = "D7287DA0-A7FF-405F-8166-B6BAF26D066C";
		public const string YandexMapProviderId = "82DC969D-0491-40F3-8C21-4D90B67F47EB";
	}
}
