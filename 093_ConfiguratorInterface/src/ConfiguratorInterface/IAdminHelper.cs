using omg.org.CosNaming;
using omg.org.CosTrading;
using garvito.ngp.Application;
using garvito.ngp.Component;
using garvito.ru.InfraServer;

namespace ConfiguratorInterface
{
	/// <summary>
	/// Провайдер функций управления операционной средой
	/// оболочка вокруг ExecMgmt
	/// </summary>
	public interface IAdminHelper {
        ///<summary>Дескриптор хранилища объектов</summary>
        IContainerTrans ConfigContainer { get; }
        ///<summary>Получить статус объекта</summary>
        ServiceStatus GetObjectStatus(NameComponent[] theName);
        ///<summary>Запустить объект по его имени<c>theName</c>, <c>withDependencies</c> - 
        ///запустить объект и его зависимости</summary>
        void StartObject(NameComponent[] theName, bool withDependencies);
        ///<summary>Остановить объект по его имени<c>theName</c>, <c>withDependencies</c> - 
        ///остановить объект вместе с зависимыми от него</summary>
        void StopObject(NameComponent[] theName, bool withDependencies);
        /// <summary>
        /// Удалить объект по пути
        /// </summary>
        /// <param name="theName">Имя объекта</param>
        void DeleteObject(NameComponent[] theName);
        ///<summary>Доступ к торговцу</summary>
        Trading Trading { get; }
	}

}
