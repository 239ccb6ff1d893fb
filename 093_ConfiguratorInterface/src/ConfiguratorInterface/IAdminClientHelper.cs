using System;

namespace ConfiguratorInterface
{
	/// <summary>
	/// Доступ администратора к объектам сервера: найти объект по идентификатору или по типу и условию.
	/// </summary>
	public interface IAdminClientHelper
	{
		/// <summary>Вернуть объект по его уникальному идентификатору</summary>
		MarshalByRefObject ResolveObject(string uid);
		/// <summary>Найти объекты по типу и условию</summary>
		IObjectInfo[] FindObjects(string type, string condition);
	}
}
