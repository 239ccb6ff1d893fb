using System.Collections.Generic;
using omg.org.CosTrading;
using garvito.ngp.Application;

namespace ConfiguratorInterface
{
	/// <summary>
	/// Провайдер функций работы с серверными объектами
	/// Инкапсулирует функции доступа к 
	/// DiscoveryService, рабочему окружению 
	/// FileBrowserHelper, плюс известно имя хоста и порт
	/// GUI должен использовать ClientHelper только для создания конфигураторов и 
	/// объектов ГУИ а все остальное делать через ContainerWrapper и ExecutionManager
	/// </summary>
	public interface IClientHelper {
		/// <summary>Возвращает хранилище объектов</summary>
		IContainer RootContainer { get; }
        /// <summary>Вернуть объект по его уникальному идентификатору</summary>
		System.MarshalByRefObject ResolveObject(string uid);

        /// <summary>
        /// Получить сервисное свойство объекта
        /// </summary>
        T GetOffer<T>(string uid) where T : OfferBase, new();

		/// <summary>
		/// Получить сервисное свойство объекта, если объекта нет - то 
		/// значение по-умолчанию
		/// </summary>
		T GetTag<T>(string uid) where T : OfferBase, new();
		/// <summary>Записать сервисное свойство объекту</summary>
		void SetTag(string uid, OfferBase tag);
		/// <summary>Удалить сервисное свойство объекта</summary>
		void RemoveTag<T>(string uid) where T : OfferBase, new();
		/// <summary>
		/// Найти по свойствам объекты и вернуть словарь
		/// IDictionary (prop name , prop value)
		/// </summary>
		IDictionary<string, object>[] FindObjectsProperties(string type, string condition, string[] properties);
		/// <summary>Имя хоста на котором работает сервер системы</summary>
		string HostName { get; }
		/// <summary>Порт сервера системы</summary>
		int Port { get; }

		/// <summary>
		/// Takes the same type and condition as FindOffers. Each result is an IObjectInfo with
		/// name, type, uid, a settable status and typed offer access, rather than a raw trading
		/// Offer.
		/// </summary>
		IObjectInfo[] FindObjects(string type, string condition);
		/// <summary>Найти объекты по типу и условию</summary>
		Offer[] FindOffers(string type, string condition);
        /// <summary>Вернуть понятное описание объекта</summary>
        string GetFriendlyName(string uid, bool includeOwner);
	}

}
