namespace DRAREREX.DbUtility
{
  using System.Collections.Generic;
  using Entities;
  using DRAREREX.Reporting.Plugin;

  /// <summary>
  /// Listing methods take userName and isAdmin; admins get every row, other users only their own
  /// rules, schedules or tasks.
  /// </summary>
  public interface IReportRepository
  {
    /// <summary>
    /// Получение списка правил.
    /// Если администратор, то получаем все правила.
    /// </summary>
    /// <param name="userName">Имя пользователя</param>
    /// <param name="isAdmin">Признак администратора</param>
    /// <returns>Список правил</returns>
    IEnumerable<Rule> GetRules(string userName, bool isAdmin);

    /// <summary>
    /// Получить правила задачи
    /// </summary>
    IEnumerable<Rule> GetRulesForTask(int taskId);

    Rule GetRule(int ruleId);

    void AddRule(Rule rule);

    void UpdateRule(Rule rule);

    void DeleteRule(int ruleId);

    /// <summary>
    /// Получение списка расписаний.
    /// Если администратор, то получаем все расписания.
    /// </summary>
    /// <param name="userName">Имя пользователя</param>
    /// <param name="isAdmin">Признак администратора</param>
    /// <returns>Список расписаний</returns>
    IEnumerable<ScheduleItem> GetScheduleItems(string userName, bool isAdmin);

    ScheduleItem GetScheduleItem(int scheduleItemId);

    void AddScheduleItem(ScheduleItem item);

    void UpdateScheduleItem(ScheduleItem item);

    void DeleteScheduleItem(int id);

    /// <summary>
    /// Получение списка задач.
    /// Если администратор, то получаем все задачи.
    /// </summary>
    /// <param name="userName">Имя пользователя</param>
    /// <param name="isAdmin">Признак администратора</param>
    /// <returns>Список задач</returns>
    IEnumerable<Task> GetTasks(string userName, bool isAdmin);

    /// <summary>
    /// Получить активные задачи
    /// </summary>
    /// <returns>Список задач</returns>
    IEnumerable<Task> GetActiveTasks();

    /// <summary>
    /// Получить активные задачи
    /// </summary>
    /// <param name="userName">Имя пользователя</param>
    /// <param name="isAdmin">Признак администратора</param>
    /// <returns>Список задач</returns>
    IEnumerable<Task> GetActiveTasks(string userName, bool isAdmin);

    /// <summary>
    /// Tasks that run on the given schedule item.
    /// </summary>
    IEnumerable<Task> GetTasksBySchedule(int scheduleItemId);

    Task GetTask(int taskId);

    void AddTask(Task task);

    void UpdateTask(Task update);

    void DeleteTask(int id);

    /// <summary>
    /// Получить идентификаторы правил, которые выполняет задача
    /// </summary>
    /// <param name="taskId">id задачи</param>
    IEnumerable<int> GetTaskRulesIds(int taskId);

    IEnumerable<IReportDescriptor> GetReportDescriptors();

    /// <summary>
    /// Looks up a single plug-in descriptor by its name.
    /// </summary>
    IReportDescriptor GetReportDescriptor(string name);

    IReport CreateReport(string name);

    /// <summary>
    /// Builds the plug-in report for a stored rule, unlike the overload that creates one by
    /// descriptor name.
    /// </summary>
    IReport CreateReport(Rule rule);

    /// <summary>
    /// Turns a report into the string form kept with a rule.
    /// </summary>
    string SerializeReport(IReport report);

        /// <summary>
        /// Конвертация правил в новый формат - с плагинами
        /// </summary>
        void ConvertToNewReportFormat();
    }
}
