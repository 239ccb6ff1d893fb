using System;

namespace DRAREREX.Framework.Utility.Logging
{
    /// <summary>
    /// Интерфейс логгера
    /// </summary>
    internal interface ILogger
    {
        /// <summary>
        /// Уровень отладки
        /// </summary>
        void Debug(string logEntry);
        /// <summary>
        /// Уровень отладки с исключением
        /// </summary>
        void Debug(Exception t, string logEntry);
        /// <summary>
        /// Информация
        /// </summary>
        void Info(string logEntry);
        /// <summary>
        /// Информация с исключением
        /// </summary>
        void Info(Exception t, string logEntry);
        /// <summary>
        /// Предупреждение
        /// </summary>
        void Warn(string logEntry);
        /// <summary>
        /// Предупреждение с исключением
        /// </summary>
        void Warn(Exception t, string logEntry);
        /// <summary>
        /// Ошибка
        /// </summary>
        void Error(string logEntry);
        /// <summary>
        /// Ошибка с исключением
        /// </summary>
        void Error(Exception t, string logEntry);
        /// <summary>
        /// Фатальная ошибка
        /// </summary>
        void Fatal(string logEntry);
        /// <summary>
        /// Фатальная ошибка с исключением
        /// </summary>
        void Fatal(Exception t, string logEntry);

        /// <summary>
        /// Закончить отладку
        /// </summary>
        void Shutdown();

        /// <summary>
        /// Текущий уровень лога
        /// </summary>
        string CurrentLogLevel { get; }

        /// <summary>
        /// Текущий путь
        /// </summary>
        string CurrentLogDirectory { get; }
    }
}
