using omg.org.CosTrading;
using garvito.ngp.Common.Serialization;

namespace Offers
{
	[ConfiguratorInterface.OfferAttribute("IDL:garvito.ru/Notification/EventSupplier:1.0", Name="EventSupplier", InterfaceName="EventSupplier")]
	public class EventSupplier : EventBase
	{
        /// <summary>
        /// Конструктор оффера.
        /// </summary>
        /// <param name="id">Идентификатор сервиса.</param>
        /// <param name="expandable">Возможность включения механизма фильтрации.</param>
        /// <param name="event_types">Типы событий.</param>
        public EventSupplier(string id, bool expandable, params string[] event_types)
			: base(expandable, event_types)
		{
			// Only this constructor stores the service id; the TypeCodeContainer constructor
			// leaves id unassigned.
			this.id = id;
		}

        /// <summary>
        /// Конструктор оффера.
        /// </summary>
        /// <param name="expandable">Возможность включения механизма фильтрации.</param>
        /// <param name="cont">Контейнер типов событий.</param>
        public EventSupplier(bool expandable, TypeCodeContainer cont)
			: base(expandable, cont)
		{
		}
    }

    /// <summary>
    /// Описывает оффер источника событий DetectorEvent.
    /// </summary>
    [ConfiguratorInterface.OfferAttribute("IDL:garvito.ru/Notification/EventSupplier:1.0", InterfaceName = "EventSupplier")]
	public class DetectorEventSupplier : EventSupplier
	{
		/// <summary>
		/// Published as the single event type of this supplier, with filtering disabled (expandable
		/// is false).
		/// </summary>
		const string EVENT_TYPE = "IDL:garvito.ru/MMSS/DetectorEvent:1.0";

        /// <summary>
        /// Источник медиа.
        /// </summary>
		[ConfiguratorInterface.PropertyAttribute(true)]
		public string media_source;

        /// <summary>
        /// Конструктор оффера.
        /// </summary>
        /// <param name="id">Идентификатор сервиса.</param>
        /// <param name="media_source">Источник мелиа.</param>
        public DetectorEventSupplier(string id, string media_source)
			: base(id, false, EVENT_TYPE)
		{
			this.media_source = media_source;
		}
    }

    /// <summary>
    /// Описывает оффер источника событий RayEvent.
    /// </summary>
    [ConfiguratorInterface.OfferAttribute("IDL:garvito.ru/Notification/EventSupplier:1.0", InterfaceName = "EventSupplier")]
	public class RayEventSupplier : EventSupplier
	{
		/// <summary>
		/// Same event type string as DetectorEventSupplier, so the two offers differ only in class
		/// and in the media_source property.
		/// </summary>
		const string EVENT_TYPE = "IDL:garvito.ru/MMSS/DetectorEvent:1.0";

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="id">Идентификатор сервиса.</param>
		public RayEventSupplier(string id)
			: base(id, false, EVENT_TYPE)
		{
		}
	}

	/// <summary>
	/// No InterfaceName or Name is given here, unlike the event supplier offers.
	/// </summary>
	[ConfiguratorInterface.OfferAttribute("IDL:garvito.ru/NotificationService/GSMModule:1.0")]
	public class GSMModem : ConfiguratorInterface.OfferBase
	{
        /// <summary>
        /// Конструктор.
        /// </summary>
        public GSMModem()
		{
		}
	}
}
