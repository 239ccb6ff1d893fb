using System;
using System.Linq;
using System.Reactive.Linq;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DynamicData;
using static DRAREREX.Framework.BaseUtils.Logging.Log;

namespace DRAREREX.System.Video.OpenGL.Model
{
  /// <summary>
  /// Стабильное обвязка над <see cref="VideoMonitorModel"/>, реагирующая на подключение/отключение доменов,
  /// а так же умеющая переключать 
  /// нижележащий Domain при переключения вкладок с бизнес-логикой
  /// </summary>
  public class VideoMonitorModelProxy : IVideoMonitorModelProxy
  {
    /// <summary>
    /// Интерфейс для работы с подключениями по данным
    /// </summary>
    private readonly IBusinessLayerProvider _businessLayerProvider;

    /// <summary>
    /// Подписка на добавление/удаление доменов в коллекции
    /// </summary>
    private readonly IDisposable _rootsSubscription;

    /// <summary>
    /// Разобранная на эскиз и доменную часть модель видеомонитора
    /// </summary>
    public IVideoMonitorModel Model { get; set; }

    /// <summary>
    /// Текущий домен
    /// </summary>
    private IRootContainer _currentRoot;

    readonly object _lock = new object();

    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="bl">Business layer</param>
    /// <param name="frameTimer">Таймер для обновления GL контролов грабберов</param>
    public VideoMonitorModelProxy(IBusinessLayerProvider bl, IFrameTimer frameTimer)
    {
      _businessLayerProvider = bl;
      FrameTimer = frameTimer;

      // DynamicData's Connect replays existing roots first, so a root that is already connected
      // creates the model straight away.
      _rootsSubscription = _businessLayerProvider.RootCollection.Roots.Connect()
        .OnItemAdded(onDomainConnected)
        .OnItemRemoved(onDomainDisconnected)
        .Subscribe();
    }

    /// <summary>
    /// Таймер для обновления GL контролов грабберов
    /// </summary>
    public IFrameTimer FrameTimer { get; }

    /// <summary>
    /// Внештатый disposing, вызывать объекта по завершении работы с его стейтом
    /// </summary>
    public void Dispose()
    {
      // Unsubscribe first, so that a late root event cannot create a new model after it has been
      // disposed.
      _rootsSubscription.Dispose();
      disposeModel();
    }

    private void disposeModel()
    {
      lock (_lock)
      {
        Model?.Dispose();
        Model = null;
      }
    }

    /// <summary>
    /// Обработчик подключения доменов
    /// </summary>
    /// <param name="root">Подключаемый домен</param>
    private void onDomainConnected(IRootContainer root)
    {
      lock (_lock)
      {
        try
        {
          // Only the first root creates the model. Later roots are ignored while a model exists.
          if (Model == null)
          {
            _currentRoot = root;
            Model = new VideoMonitorModel(FrameTimer, root.Root.Monitor);
            Model.Start();
          }
        }
        catch (Exception e)
        {
          Error(e, "Failed to start VideoMonitorModel");
        }
      }

    }

    /// <summary>
    /// Обработчик отключения доменов
    /// </summary>
    /// <param name="root">Отключаемый домен</param>
    private void onDomainDisconnected(IRootContainer root)
    {
      // When the last root is gone, the model is disposed, and the next connected root creates a
      // new one.
      if (_businessLayerProvider.RootCollection.Roots.Any() == false)
      {
        disposeModel();
        return;
      }
      // A restart happens only when the root that was removed is the one the model runs on.
      if (_currentRoot != null && _currentRoot.Equals(root)
                               && !_businessLayerProvider.RootCollection.Roots.Contains(root))
      {
        lock (_lock)
        {
          try
          {
            // The model is stopped before its monitor container is swapped to the main root.
            Model.Stop();

            // If the swap fails, _currentRoot keeps the removed root and the model is started
            // again anyway.
            if (Model.TrySetMonitorContainer(_businessLayerProvider.RootCollection.MainRoot.Root.Monitor))
            {
              _currentRoot = _businessLayerProvider.RootCollection.MainRoot;
            }
            Model.Start();
          }
          catch (Exception e)
          {
            Error(e, "Failed to restart VideoMonitorModel");
          }
        }
      }
    }
  }
}
