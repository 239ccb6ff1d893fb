using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;

namespace DRAREREX.Intellect.CommonPluginDataSource.Contracts
{

    /// <summary>
    /// Значения изменений
    /// </summary>
    public class Change
    {
        /// <summary>
        /// Значения изменений
        /// </summary>
        public string Value { get; set; }
    }

    /// <summary>
    /// One configuration-change record. action holds a number and actionName its text. chanage
    /// carries the change values as one string, and Changes carries them as a list.
    /// </summary>
    public class UpdateProtocolData
    {

        /// <summary>
        /// Идентификатор объекта-источника события.
        /// </summary>
        public string objid { get; set; }

        /// <summary>
        /// Тип объекта-источника события.
        /// </summary>
        public string objtype { get; set; }


        /// <summary>
        /// Имя объекта-источника события
        /// </summary>
        public string objname { get; set; }

        /// <summary>
        /// Тип объекта-источника события, при изменениях
        /// </summary>
        public string objtype_original { get; set; }

        /// <summary>
        /// Дата и время регистрации события.
        /// </summary>
        public DateTime date { get; set; }

        /// <summary>
        /// Действие.
        /// </summary>
        public int action { get; set; }

        /// <summary>
        /// Действие.
        /// </summary>
        public string actionName { get; set; }

        /// <summary>
        /// Идентификатор модуля, сгенерировавшего событие.
        /// </summary>
        public string userid { get; set; }

        /// <summary>
        /// Целевой объект. Идентификатор типа объекта, изменения которого регистрируются.
        /// </summary>
        public string owner { get; set; }

        /// <summary>
        /// Новое (текущее) состояние объекта.
        /// </summary>
        public string new_param { get; set; }

        /// <summary>
        /// Старое (предыдущее) состояние объекта.
        /// </summary>
        public string old_param { get; set; }


        /// <summary>
        /// Значения изменений
        /// </summary>
        public string chanage { get; set; }

        /// <summary>
        /// Значения изменений
        /// </summary>
        public List<Change> Changes { get; set; }
    }
}
