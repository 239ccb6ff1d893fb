using garvito.ru.InfraServer;

namespace ConfiguratorInterface
{
    /// <summary>Информация об объекте</summary>
    public interface IObjectInfo {
        ///<summary>Имя объекта</summary>
        string name { get; }
        ///<summary>Тип объекта</summary>
        string type { get; }
        /// <summary>Уникальный идентификатор объекта</summary>
        string uid { get; }
        /// <summary> Получить интерфейсное свойство объекта </summary>
        T offer<T>() where T : OfferBase, new();
        ///<summary>Статус объекта</summary>
        EStatus status { get; set; }
    }

}
