using System.Data;
using Microsoft.SqlServer.Server;

namespace DRAREREX.Intellect.CommonPluginDataSource.Common
{
    /// <summary>
    /// Объект для отчета по протоколу событий.
    /// </summary>
    public class ProtocolReportObject
    {
        #region Константы

        /// <summary>
        /// Поле идентификатора.
        /// </summary>
        private const string OBJECTID_DB_NAME = "objid";

        /// <summary>
        /// Поле типа объекта.
        /// </summary>
        private const string OBJECTTYPE_DB_NAME = "objtype";

        /// <summary>
        /// Поле события.
        /// </summary>
        private const string EVENT_DB_NAME = "event";

        #endregion

        #region Поля

        /// <summary>
        /// Свойство идентификатора объекта.
        /// </summary>
        public string ObjectId { get; private set; }

        /// <summary>
        /// Свойство типа объекта.
        /// </summary>
        public string ObjectType { get; private set; }

        /// <summary>
        /// Свойство события.
        /// </summary>
        public string Event { get; private set; }

        #endregion

        #region Конструктор

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="objectid">Идентификатор.</param>
        /// <param name="objectType">Тип объекта.</param>
        /// <param name="e">Событие.</param>
        public ProtocolReportObject(string objectid = "", string objectType = "", string e = "")
        {
            // Defaults are empty strings, so an instance built without arguments has no null
            // fields.
            ObjectId = objectid;
            ObjectType = objectType;
            Event = e;
        }

        #endregion

        /// <summary>
        /// Получение таблицы данных.
        /// </summary>
        /// <returns>Пустая таблица.</returns>
        public static DataTable GetDataTable()
        {
            // Empty table with the same three column names as GetDataRecord. Both use the same
            // constants, so a rename stays aligned.
            var result = new DataTable {Columns = {{OBJECTID_DB_NAME, typeof (string)}, {OBJECTTYPE_DB_NAME, typeof (string)}, {EVENT_DB_NAME, typeof (string)}}};

            return result;
        }

        /// <summary>
        /// Получение записи данных.
        /// </summary>
        /// <returns>Запись данных.</returns>
        public SqlDataRecord GetDataRecord()
        {
            // Each NVarChar column is limited to 50 characters, and the metadata is rebuilt on
            // every call. Field order fixes the ordinals used by SetString below.
            var metaDataRecord = new SqlDataRecord(new SqlMetaData(OBJECTID_DB_NAME, SqlDbType.NVarChar, 50), new SqlMetaData(OBJECTTYPE_DB_NAME, SqlDbType.NVarChar, 50), new SqlMetaData(EVENT_DB_NAME, SqlDbType.NVarChar, 50));
            // Ordinal 0 is objid, 1 is objtype and 2 is event, as declared in the metadata above.
            metaDataRecord.SetString(0, ObjectId);
            metaDataRecord.SetString(1, ObjectType);
            metaDataRecord.SetString(2, Event);

            return metaDataRecord;
        }
    }
}
