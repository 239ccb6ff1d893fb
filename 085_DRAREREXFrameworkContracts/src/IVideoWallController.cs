using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reactive;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.Contracts
{
  /// <summary>
  /// Контроллер видеостены.
  /// </summary>
  public interface IVideoWallController
  {
    /// <summary>
    /// Явялется событием. Возникает при добавлении или удалении клиента видеостены. 
    /// </summary>
    event KeyValueDataEventHandler<string, bool> VideoWallCollectionChanged;

    /// <summary>
    /// Event: Issue in a request  for closing monitors for the Guest User..
    /// </summary>
    event DataEventHandler<RectangleF> RequestToCloseAdditionalMonitor;

    /// <summary>
    /// Event: Issue in a request for change of location for the Guest User.
    /// </summary>
    event DataEventHandler<KeyValuePair<RectangleF, ILayout>> RequestToChangeLayout;

    /// <summary>
    /// Event: Issue in a request for identification of monitors for the Guest User.
    /// </summary>
    event DataEventHandler<bool> RequestToIdentifyMonitors;

    /// <summary>
    /// Возвращает коллекцию виртуальных рабочих столов тонких клиентов видеостены 
    ///  привязанную к идентификатору хоста.
    /// </summary>
    IEnumerable<IDesktopLayout> RemoteDesktopLayouts { get; }

    /// <summary>
    /// Событие, возникающие при добавлении нового или обновления существующего клиента видеостены подключаемого к серверу.
    /// </summary>
    IObservable<Unit> VideoWallDesktopChanged { get; }

    /// <summary>
    /// Добавляет или заменяет раскладку рабочего стола текущей машины, по идентификатору хоста.
    /// </summary>
    /// <param name="desktopLayout">Раскладка рабочего стола текущей машины.</param>
    void SetLocalDesktopLayout(IDesktopLayout desktopLayout);

    /// <summary>
    /// Sending a request to close monitors for the Guest User .
    /// </summary>
    /// <param name="hostName">Host Name.</param>
    /// <param name="bounds">The rectangle.</param>
    Task SendRequestToCloseAdditionalMonitorAsync(string hostName, RectangleF bounds);

    /// <summary>
    /// Sending a request to change of location for the Guest User.
    /// </summary>
    Task SendRequestToChangeLayoutAsync(string hostName, RectangleF bounds, ILayout layout);

    /// <summary>
    /// Sending a request to identify monitors for the Guest User.
    /// </summary>
    void SendRequestToIdentifyMonitors(string hostName, bool originalIdentity);


    /// <summary>
    /// Сохраняет  рабочие столы тонкого клиента видеостены в базе данных.
    /// </summary>
    /// <param name="videoWallDesktop">Рабочие столы тонкого клиента видеостены.</param>
    Task SaveVideoWallDesktopAsync(IVideoWallVirtualDesktop videoWallDesktop);

    /// <summary>
    /// Возвращает рабочие столы тонкого клиента видеостены из кэша.
    /// </summary>
    /// <param name="desktopValue">Рабочие столы тонкого клиента видеостены.</param>
    /// <returns>
    /// True, если удалось вернуть значение из кеша, иначе false
    /// </returns>
    bool TryGetVideoWallDesktop(out IVideoWallVirtualDesktop desktopValue);

    /// <summary>
    /// Запускает сервер видеостены.
    /// </summary>
    Task StartAsync();

    /// <summary>
    /// Останавливает сервер видеостены.
    /// </summary>
    Task StopAsync();
  }
}
