using System;

namespace ConfiguratorInterface
{
	/// <summary>Провайдер функций для рабочей среды</summary>
	public interface ILayout : IDisposable {
		///<summary>Идентификатор пользователя, не может равняться empty_string</summary>
		string CurrentUser { get; }
		/// <summary>
		/// Получить объект по идентификатору
		/// </summary>
		/// <param name="uid">Идентификатор</param>
		IUserObject GetUserObject(string uid);
	}
}
