#region

using System.Collections.Generic;

#endregion

namespace DRAREREX.Reporting.WebUI.ReportViewer.Scheduling
{
    /// <summary>
    ///     Поставщик работ.
    /// </summary>
    public interface ITaskProvider
    {
        /// <summary>
        ///     Получить ближайшие работы.
        /// </summary>
        /// <returns>Ближайшие работы.</returns>
        IEnumerable<ITask> GetNextTasks();

        /// <summary>
        /// Получить работу по ID.
        /// </summary>
        /// <param name="id">ID работы.</param>
        /// <returns>Работа.</returns>
        ITask GetTask(int id);
    }
}
