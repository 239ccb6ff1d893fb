namespace ConfiguratorInterface
{
	/// <summary>
	/// Базовый класс для всех офферов, представляющих сервис
	/// </summary>
	public abstract class ServiceOffer : NamedOffer
	{
		public const string EXTENDED_FRIENDLY_NAME = "$access_point %id";

		/// <summary>
		/// Локальный идентификатор
		/// </summary>
		[Property]
		public string id = string.Empty;

		/// <summary>
		/// Friendly name
		/// </summary>
		[Property(IsWideString = true)]
		public string friendly_name = string.Empty;

		/// <summary>
		/// Friendly id для viewbox, в основном для устройств типа соединения
		/// </summary>
		[Property(Name = "friendly_id", Mandatory = false, IsWideString = true)] 
		public string friendly_id;

		public ServiceOffer()
			: base()
		{
		}

		public ServiceOffer(string id)
			: base()
		{
			this.id = id;
		}

		public ServiceOffer(string id, string friendlyName)
			: base()
		{
			this.id = id;
			// A null friendly name is stored as empty text, but a null id is kept as null.
			friendly_name = friendlyName != null ? friendlyName : string.Empty;
		}


		/// <summary>
		/// Возвращает значение точки доступа для сервиса на основе его типа и идентификатора
		/// </summary>
		/// <param name="offer">Оффер сервиса</param>
		/// <param name="objectName">Имя объекта</param>
		/// <returns>Сконструированное значение точки доступа</returns>
		public static string ConstructAccessPoint(ServiceOffer offer, string objectName)
		{
			// Builds "objectName/InterfaceName.id". For example, "cam1" with AudioMonitor
			// (SinkEndpoint, id "audio") gives "cam1/SinkEndpoint.audio".
			string accessPoint = objectName + "/";
			System.Type offerType = offer.GetType();
			OfferAttribute offerAttr = GetOfferAttribute(offerType);
			// Without an attribute or interface name, only the id follows the slash. A null id
			// adds nothing, which leaves "cam1/".
			if ((offerAttr == null) || (string.Empty == offerAttr.InterfaceName))
				accessPoint += offer.id;
			else
			{
				accessPoint += offerAttr.InterfaceName;
				// With an empty id the dot is dropped, giving for example
				// "cam1/MultimediaStorage".
				if (string.Empty != offer.id)
					accessPoint += "." + offer.id;
			}

			return accessPoint;
		}
	}
}
