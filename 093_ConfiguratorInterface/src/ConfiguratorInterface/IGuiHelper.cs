using System.IO;
using omg.org.CosNaming;
using garvito.ngp.Application;
using garvito.ngp.Component;
using garvito.ru.InfraServer;

namespace ConfiguratorInterface
{
	/// <summary>
	/// Провайдер функций GUI
	/// оболочка вокруг CfgMgmt используемый в пользовательских элементах
	/// </summary>
	public interface IGuiHelper {
        ///<summary> Дескриптор хоста</summary>
        HostAgent HostAgent { get; }
        ///<summary> Найти все активные объекты с ролью</summary>
        IObjectInfo[] FindObjectsForRole(string roleName);
		/// <summary>
		/// Создать объект с идентификатором и потоком конфигурации
		/// при неудаче генерируется исключение NonexistObject
		/// </summary>
		/// <param name="uid">Идентификатор</param>
		IUserObject CreateUserObject(string uid, Stream stream);

        /// <summary>
        /// Создать объект с идентификатором
        /// при неудаче генерируется исключение NonexistObject
        /// </summary>
        /// <param name="uid">Идентификатор</param>
        IUserObject CreateUserObject(string uid);
	}
}
