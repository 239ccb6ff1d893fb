#region

using System;

#endregion

namespace DRAREREX.Reporting.WebUI.ReportViewer.Scheduling
{
    /// <summary>
    ///     Работа.
    /// </summary>
    public interface ITask
    {
        /// <summary>
        ///     ID работы.
        /// </summary>
        int ID { get; }

        /// <summary>
        ///     Дата и время старта работы.
        /// </summary>
        DateTime StartDateTime { get; }

        /// <summary>
        ///     Запустить работу.
        /// </summary>
        void Start();

        /// <summary>
        ///     Обновить время запуска работы.
        /// </summary>
        void UpdateTaskStart();
    }
}
