using DRAREREX.Intellect.DataTypes.TableModels;
using System;

namespace DRAREREX.Intellect.AccessManager.Models

{
    /// <summary>
    /// Row for the report on staff without recent passes, adding the last access event and last
    /// pass point to PersonData.
    /// </summary>
    public class NoCommeEmployees : PersonData
    {
        /// <summary>
        /// Guid персоны
        /// </summary>
        public string PersonId { get; set; }

        /// <summary>
        /// Дата последнего события доступа
        /// </summary>
        public DateTime LastDate { get; set; }
        /// <summary>
        /// Тип объекта
        /// </summary>
        public string objtype { get; set; }
        /// <summary>
        /// Guid объекта
        /// </summary>
        public string objid { get; set; }


        /// <summary>
        /// Последняя точка прохода
        /// </summary>
        public string LastPointPass { get; set; }

    }
}
