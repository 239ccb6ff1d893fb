using System;
using System.Xml.Serialization;
using garvito.ngp.Common;
using garvito.ngp.Common.Config;

namespace VMDA_UI.DbSchema
{
    /// <summary>
    /// Корневой элемент конфигурации
    /// </summary>
    public class  BoostConfigRoot : BoostConfig
    {
        /// <summary>
        /// схема базы данных
        /// </summary>
        public Schema schema = new Schema();
    }
    /// <summary>
    /// Схема БД
    /// </summary>
    public class Schema
    {
        /// <summary>
        /// идентификатор
        /// </summary>
        [XmlElement("id")]
        public Int64 Id;
        /// <summary>
        /// версия схемы
        /// </summary>
        [XmlElement("version")]
        public int Version;
        /// <summary>
        /// словарь
        /// </summary>
        [XmlElement("names")]
        public BoostMap<string, string> Names = new BoostMap<string, string>();
        /// <summary>
        /// Классы
        /// </summary>
        [XmlElement("classes")]
        public BoostVector<Class> Classes = new BoostVector<Class>();
        /// <summary>
        /// глобальные данные
        /// </summary>
        [XmlElement("globals")]
        public BoostVector<Field> Globals = new BoostVector<Field>();
    }
    /// <summary>
    /// Класс
    /// </summary>
    public class Class
    {
        /// <summary>
        /// имя
        /// </summary>
        [XmlElement("name")]
        public string Name;
        /// <summary>
        /// поля
        /// </summary>
        [XmlElement("fields")]
        public BoostVector<Field> Fields = new BoostVector<Field>();
    }

    /// <summary>
    /// Поле данных
    /// </summary>
    public class Field
    {
        /// <summary>
        /// тип поля
        /// </summary>
        public enum  PackType
        {
            /// <summary>
            /// бит
            /// </summary>
            [XmlEnum(Name = "0")]
            ptBit,
            /// <summary>
            /// 8-битный байт
            /// </summary>
            [XmlEnum(Name = "1")]
            ptByte,
            /// <summary>
            /// 16-битное целое
            /// </summary>
            [XmlEnum(Name = "2")]
            ptShort,
            /// <summary>
            /// 32-битное целое
            /// </summary>
            [XmlEnum(Name = "3")]
            ptLong,
            /// <summary>
            /// 64-битное вещественное число
            /// </summary>
            [XmlEnum(Name = "4")]
            ptReal
        };
        /// <summary>
        /// имя поля
        /// </summary>
        [XmlElement("name")]
        public string Name;
        /// <summary>
        /// является ли поле volatile
        /// </summary>
        [XmlElement("volatile")]
        public bool IsVolatile;
        /// <summary>
        /// является ли поле встроенным в удостоверение класса
        /// </summary>
        [XmlElement("is_builtin")]
        public bool IsBuiltin;
        /// <summary>
        /// тип поля
        /// </summary>
        [XmlElement("type")]
        public PackType Type;
    }
}
