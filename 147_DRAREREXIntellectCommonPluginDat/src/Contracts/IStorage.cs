using System;
using System.Collections.Generic;
using DRAREREX.Intellect.CommonPluginDataSource.Common;
using System.Data;

namespace DRAREREX.Intellect.CommonPluginDataSource.Contracts
{
    /// <summary>
    /// Класс доступа к данным Карты помощи
    /// </summary>
    public interface IStorage
    {
        /// <summary>
        /// Обновить СУБД до последней версии
        /// </summary>
        /// <returns>Результат обновления</returns>
        bool UpdateDatabase();

        /// <summary>
        /// Three type queries share one return type; only their names tell them apart.
        /// </summary>
        IEnumerable<IIntellectObjectType> GetObjectTypes();

        IEnumerable<IIntellectObjectType> GetAllObjectTypes();

        IEnumerable<IIntellectObjectType> GetObjectTypesWhithStates();

        IEnumerable<IPerson> GetIntellectUsers();

        /// <summary>
        /// The object type string is also used as a key by GetEventsByType and GetLinkedCams.
        /// </summary>
        IEnumerable<IIntellectObject> GetObjectsByType(string objectType);

        /// <summary>
        /// Needs both the object type and the object id, so an id alone is not enough to find
        /// linked cameras.
        /// </summary>
        IEnumerable<IIntellectObject> GetLinkedCams(string objectType, string objid);

        IEnumerable<IEvent> GetEventsByType(string objectType);

        /// <summary>
        /// Takes several type names at once and returns objects for all of them in one result.
        /// </summary>
        IEnumerable<IIntellectObject> GetListNamesObjectTypes(List<string> objectTypes);

        IEnumerable<IEvent> GetAllEvents();

        /// <summary>
        /// Протокол событий 
        /// </summary>
        List<ProtocolEventGrid> GetProtocolReportData(DateTime dateStart, DateTime dateEnd, IEnumerable<ProtocolReportObject> objects, int filter, string filterString, int maxRow);

        /// <summary>
        /// Протокол событий по режимам
        /// </summary>
        List<ProtocolByDepartmentEventGrid> GetProtocolByDepartmentReportData(DateTime dateStart, DateTime dateEnd, IEnumerable<ProtocolReportObject> objects, int filter, string filterString, int maxRow, string departments);

        /// <summary>
        /// Same report as the overload above, but objects come as plain id strings instead of
        /// ProtocolReportObject items.
        /// </summary>
        List<ProtocolEventGrid> GetProtocolReportData(DateTime dateStart, DateTime dateEnd, string[] objects, int filter, string filterString, int maxRow);

        /// <summary>
        /// Изменения справочника объектов
        /// </summary>
        /// <param name="dateStart">Дата начала</param>
        /// <param name="dateEnd">Дата окончания</param>
        /// <param name="objects">Строка со списком объектов</param>
        /// <param name="operators">Строка со записями операторов</param>
        /// <param name="del">Удаление</param>
        /// <param name="create">Создание</param>
        /// <param name="settings">Настройки плагина, отвечают уровни объектов. Глубина, только входящие/только исходящие связи и тд</param>
        /// <param name="splitter">Разделитель данных объекта </param>
        List<UpdateProtocolData> GetUpdateReportData(DateTime dateStart, DateTime dateEnd, string objects, string operators, bool del, bool create, CommonPluginConfigSettings settings, string splitter = "");

        /// <summary>
        /// Returns a DataSet, not a typed list, so its columns follow the columns argument passed
        /// in.
        /// </summary>
        DataSet GetUpdatePersonReportData(DateTime dateStart, DateTime dateEnd, string persons, string operators, List<CheckListWithDescriptionData> columns, CommonPluginConfigSettings settings, string splitter = "");

        /// <summary>
        /// Состояния объектов
        /// </summary>
        List<ObjStateData> GetObjectStatesReportData(string objects);

        /// <summary>
        /// Графический протокол событий
        /// </summary>
        List<ObjectEvents> GetGraphicalProtocolReportData(DateTime dateStart, DateTime dateEnd, IEnumerable<string> events, int filter);

        /// <summary>
        /// Same arguments as GetGraphicalProtocolReportData but returns a DataSet for binding
        /// instead of ObjectEvents.
        /// </summary>
        DataSet GetGraphicalDataSet(DateTime dateStart, DateTime dateEnd, IEnumerable<string> events, int filter);

        /// <summary>
        /// Протокол событий по операторам
        /// </summary>
        List<EventsByOperator> GetDataOperatorEvents(string[] events, DateTime start, DateTime end, string[] operatorIds);

        /// <summary>
        /// Maps source ids to ObjectInfo entries in one call.
        /// </summary>
        List<ObjectInfo> Get_objnames3(string[] sources);

        /// <summary>
        /// Получить список доступных отчетов для пользователя
        /// </summary>
        IEnumerable<string> GetUserReports(string username);

        /// <summary>
        /// Сохранить список доступных отчетов для пользователя
        /// </summary>
        bool SaveReportsForUser(string username, string[] reports);

        /// <summary>
        /// Сохранить список доступных подразделений
        /// </summary>
        bool SaveCommonDepartmentsForUser(string username, string[] departments);

        /// <summary>
        /// Доступен ли отчет по кассовым операциям
        /// </summary>
        bool IsAvialablePosOperatorReport();
    }
}
