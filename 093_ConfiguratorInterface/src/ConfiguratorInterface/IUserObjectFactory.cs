using System.IO;

namespace ConfiguratorInterface
{
    ///<summary>
    /// Ф-ция создания объекта IUserObject 
    /// Пользователь поставляет её в сборке ГУИ
    ///</summary>
	public interface IUserObjectFactory {
		/// <summary>
		/// Unlike IGuiHelper.CreateUserObject, this is given the manager and configuration stream
		/// directly.
		/// </summary>
		IUserObject CreateUserObject(IManager mgr, Stream stream, string uid);
	}
}
