using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.System.Video.OpenGL.Model
{
  /// <summary>
  /// Детекционный объект
  /// </summary>
  public class DetectorTrackingObject : IDetectorTrackingObject, IUIAHelpTextSupport
  {
    /// <summary>
    /// Timeout для обновления терминал-треков
    /// </summary>
    private const int UPDATE_TIMEOUT_MS = 3000;

    /// <summary>
    /// Данные детектора
    /// </summary>
    private IVmdaObjectInfo _trackingObject;

    /// <summary>
    /// Момент последнего обновления объекта
    /// </summary>
    private readonly Stopwatch _updateWatcher;

    /// <summary>
    /// История трекинга
    /// </summary>
    private readonly Queue<IVmdaObjectTrackingHistory> _trackingHistoryQueue;

    /// <summary>
    /// Троттлинг истории трекинга
    /// </summary>
    private readonly Stopwatch _historyQueueUpdate;

    /// <summary>
    /// Нужна ли история трекинга по данному дектектор-треку
    /// </summary>
    private bool _trackingHistory;

    /// <summary>
    /// Закончился ли детекционный объект
    /// </summary>
    private readonly bool _isExpiringLifetime;

    /// <summary>
    /// Таймекод до момента окончания дететекционного объекта.
    /// </summary>
    private readonly Stopwatch _lifetimeStopwatch;

    /// <summary>
    /// Конечное время жизни объекта
    /// </summary>
    private long _finalLifetime;

    /// <summary> Конструктор </summary>
    /// <param name="currentTrackingObjectData">Первоначальная версия детекционного объекта.</param>
    /// <param name="isExpiringLifetime">Закончился ли детекционный объект</param>
    /// <param name="source">Источник детектора</param>
    public DetectorTrackingObject(
      IVmdaObjectInfo currentTrackingObjectData, bool isExpiringLifetime, IVmdaSource source)
    {
      // VmdaSource must be assigned first, because Detector is read from it by the type and
      // privacy checks below.
      VmdaSource = source;
      _trackingObject = currentTrackingObjectData;
      // Lpr objects from an LPR detector are handled as masks, and every other type is kept as
      // reported. This is fixed at construction, so Update never changes it.
      CurrentObjectType =
        _trackingObject.ObjectType == VmdaObjectType.VmdaMask ||
        (_trackingObject.ObjectType == VmdaObjectType.Lpr && Detector?.IsLPRDetector() == true)
          ? VmdaObjectType.VmdaMask
          : _trackingObject.ObjectType;
      // This is null when there is no detector. The checks read it through GetValueOrDefault, so
      // null counts as false.
      IsPrivacyDetectorInfo = Detector?.IsPrivacyDetectorInfo;
      if (!IsPrivacyDetectorInfo.GetValueOrDefault())
      {
        // If any child detector has the privacy flag, the whole object is treated as coming from a
        // privacy detector.
        if (Detector?.Detectors.Any(d => d.IsPrivacyDetectorInfo.GetValueOrDefault()) == true)
          IsPrivacyDetectorInfo = true;
      }

      _trackingHistoryQueue = new Queue<IVmdaObjectTrackingHistory>();
      _isExpiringLifetime = isExpiringLifetime;
      // Only expiring objects get an update watcher. For the others IsOrphan is always false,
      // because a null elapsed time never compares greater than the timeout, and Refresh does
      // nothing.
      if (_isExpiringLifetime)
        _updateWatcher = Stopwatch.StartNew();
      _historyQueueUpdate = Stopwatch.StartNew();
      // This is created stopped, so TargetLifetime stays null until StartLifetimeCalculation is
      // called.
      _lifetimeStopwatch = new Stopwatch();
    }

    #region Область _тип_детекционного_объекта_

    /// <summary>
    /// Объект является треком
    /// </summary>
    public bool IsTrack => _trackingObject is VmdaObjectInfo;

    /// <summary>
    /// Объект является костями
    /// </summary>
    public bool IsBones => _trackingObject is VmdaBoneObjectInfo;

    /// <summary>
    /// Объект является маской
    /// </summary>
    public bool IsMask => _trackingObject is VmdaMaskObjectInfo;

    /// <summary>
    /// Объект является маской детектора движения
    /// </summary>
    public bool IsMotionMask => MaskType == VmdaMaskType.VMDA;

    /// <summary>
    /// Объект является маской детектора цвета
    /// </summary>
    public bool IsColorMask => MaskType == VmdaMaskType.Penalty || MaskType == VmdaMaskType.Color;

    /// <summary>
    /// Объект является маской детектора обезличивания
    /// </summary>
    public bool IsPrivacyMask => MaskType == VmdaMaskType.Man;

    /// <summary>
    /// Объект является детектором обезличивания
    /// </summary>
    public bool? IsPrivacyDetectorInfo { get; }

    /// <summary>
    /// Объект является маской детектора бинарных данных
    /// </summary>
    public bool IsBinaryMask => MaskType == VmdaMaskType.BinaryData;

    /// <summary>
    /// Объект является маской детектора дыма и огня
    /// </summary>
    public bool IsSmokeMask => MaskType == VmdaMaskType.Smoke;

    /// <summary>
    /// Объект является маской детектора людей в очереди
    /// </summary>
    public bool IsQueueMask => MaskType == VmdaMaskType.Queue;

    /// <summary>
    /// Объект является маской детектора уровня воды
    /// </summary>
    public bool IsWaterLevelMask => MaskType == VmdaMaskType.WaterLevel;

    /// <summary>
    /// Объект является маской детектора счетчика объекта
    /// </summary>
    public bool IsObjectCountMask => MaskType == VmdaMaskType.ObjectCounter;

    /// <summary> Объект является маской детектора счетчика людей VmdaMask.PeopleCounter 9</summary>
    public bool IsPeopleCounterMask => MaskType == VmdaMaskType.PeopleCounter;
    #endregion

    /// <summary>
    /// Костный объект
    /// </summary>
    public IEnumerable<VmdaObjectSegment> Segments =>
      _trackingObject.As<VmdaBoneObjectInfo>()?.Segments;

    /// <summary> Маска детектора цвета </summary>
    public IColorMask ColorMask => _trackingObject.As<VmdaMaskObjectInfo>()?.ColorMask;

    /// <summary> Маска детектора движения </summary>
    public IMotionDetectorMask MotionMask => _trackingObject.As<VmdaMaskObjectInfo>()?.MotionMask;

    /// <summary> Параметры детектора дыма и огня </summary>
    public ISmokeDetectorParams SmokeParams => _trackingObject.As<VmdaMaskObjectInfo>()?.SmokeParams;

    /// <summary> Параметры детектора людей в очереди </summary>
    public IQueueDetectorParams QueueParams => _trackingObject.As<VmdaMaskObjectInfo>()?.QueueParams;

    /// <summary> Параметры детектора уровня воды </summary>
    public IWaterLevelDetectorParams WaterLevelParams => _trackingObject.As<VmdaMaskObjectInfo>()?.WaterLevelParams;

    /// <summary> Параметры детектора счетчика объектов </summary>
    public IObjectCounterDetectorParams ObjectCounterParams => _trackingObject.As<VmdaMaskObjectInfo>()?.ObjectCounterParams;

    /// <summary> Параметры детектора счетчика людей </summary>
    public IPeopleCounterDetectorParams PeopleCounterParams => _trackingObject.As<VmdaMaskObjectInfo>()?.PeopleCounterParams;

    /// <summary> Тип маски </summary>
    public VmdaMaskType? MaskType => _trackingObject.As<VmdaMaskObjectInfo>()?.MaskType;

    /// <summary>
    /// ID вьюпорта
    /// </summary>
    public int NgpViewportId => _trackingObject.NgpViewportId;

    /// <summary>
    /// Детектор
    /// </summary>
    public IDetector Detector => VmdaSource?.ParentDetector;

    /// <summary>
    /// Источник детектора
    /// </summary>
    public IVmdaSource VmdaSource { get; }

    /// <summary>
    /// ID объекта детекции
    /// </summary>
    public int ObjectId => _trackingObject.ObjectId;

    /// <summary>
    /// ID объекта детекции в системе хранения данных
    /// </summary>
    public int? UniqueVmdaObjectId => _trackingObject.UniqueVmdaObjectId;

    /// <summary>
    /// Уникальный ID объекта в системе хранения данных
    /// </summary>
    public string UniqueId => _trackingObject.UniqueId;

    /// <summary>
    /// Данные детектора
    /// </summary>
    public IVmdaObjectInfo TrackingObject => _trackingObject;

    /// <summary>
    /// Левая координата
    /// </summary>
    public double CurrentLeft => _trackingObject.Left;

    /// <summary>
    /// Верхняя координата
    /// </summary>
    public double CurrentTop => _trackingObject.Top;

    /// <summary>
    /// Правая координата
    /// </summary>
    public double CurrentRight => _trackingObject.Right;

    /// <summary>
    /// Нижняя координата
    /// </summary>
    public double CurrentBottom => _trackingObject.Bottom;

    /// <summary>
    /// Время получения детектора
    /// </summary>
    public DateTime CurrentTimestamp => _trackingObject.Timestamp;

    /// <summary>
    /// Цвет объекта
    /// </summary>
    public Color CurrentColor => ((VmdaObjectInfo)_trackingObject).Color;

    /// <summary>
    /// Тип детектора
    /// </summary>
    public VmdaObjectType CurrentObjectType { get; }

    /// <summary>
    /// Температура
    /// </summary>
    public Temperature CurrentTemperature => _trackingObject.ObjectTemperature;

    /// <summary>
    /// Время жизни тика (в ms).
    /// Если время жизни прошло, но финальное не известно, то использовать только время жизни
    /// </summary>
    public long? TargetLifetime
    {
      get
      {
        // When stopped, the final value is returned only if it is positive. Zero, the value set on
        // start and the initial value, means the final lifetime is unknown.
        if (!_lifetimeStopwatch.IsRunning)
        {
          if (_finalLifetime <= 0)
            return null;
          return _finalLifetime;
        }
        // While running, this is the number of milliseconds since StartLifetimeCalculation.
        return _lifetimeStopwatch.ElapsedMilliseconds;
      }
    }

    /// <summary>
    /// История трекинга
    /// </summary>
    public IEnumerable<IVmdaObjectTrackingHistory> TrackingHistoryQueue
    {
      get
      {
        // The first read seeds the queue with the current state and switches history on. Until
        // then Update records no samples.
        if (!_trackingHistory && _trackingObject != null)
        {
          _trackingHistoryQueue.Enqueue(new VmdaObjectTrackingHistory(_trackingObject));
          // Restarting here keeps the next sample from Update at least 100 ms after the seed.
          _historyQueueUpdate.Restart();
        }
        _trackingHistory = true;
        return _trackingHistoryQueue;
      }
    }

    /// <summary>
    /// Выделен ли объект
    /// </summary>
    public bool IsSelected { get; set; }

    /// <summary>
    /// Устарел ли объект
    /// </summary>
    public bool IsOrphan => _updateWatcher?.ElapsedMilliseconds > UPDATE_TIMEOUT_MS;

    /// <summary>
    /// Аргументы события, находящегося в данной трек
    /// </summary>
    public DetectorEventArgs EventArgs { get; set; }

    #region MEMBERS

    /// <summary>
    /// Обновлание нового объекта детекции
    /// </summary>
    /// <param name="currentTrackingObjectData">Новое актуальное состояние детекционного объекта</param>
    public void Update(IVmdaObjectInfo currentTrackingObjectData)
    {
      // Updates are accepted only for the same ObjectId. Anything else is passed to
      // Guard.ThrowValueNotSupported.
      if (_trackingObject.ObjectId != currentTrackingObjectData.ObjectId)
        Guard.ThrowValueNotSupported(currentTrackingObjectData, "currentTrackingObjectData");

      // The stored object is the Clone result, while the history entry below is built from the
      // argument itself.
      _trackingObject = currentTrackingObjectData.Clone();
      Refresh();

      // History is sampled at most once per 100 ms and capped at 50 entries, which is about 5
      // seconds of track at the full rate.
      if (_trackingHistory && _historyQueueUpdate.ElapsedMilliseconds > 100)
      {
        _trackingHistoryQueue.Enqueue(new VmdaObjectTrackingHistory(currentTrackingObjectData));
        _historyQueueUpdate.Restart();
        while (_trackingHistoryQueue.Count > 50)
          _trackingHistoryQueue.Dequeue();
      }
    }

    /// <summary>
    /// Рестарт таймка последнего обновления
    /// </summary>
    public void Refresh()
    {
      _updateWatcher?.Restart();
    }

    /// <summary>
    /// Начать отсчет таймкода окончания времени жизни объекта.
    /// </summary>
    public void StartLifetimeCalculation()
    {
      // A repeated start while running is ignored, so the elapsed time is not reset.
      if (_lifetimeStopwatch.IsRunning)
      {
        return;
      }
      // Clear any final value left over from an earlier stop.
      _finalLifetime = 0;
      _lifetimeStopwatch.Restart();
    }

    /// <summary>
    /// Остановить отсчет таймкода окончания времени жизни объекта.
    /// </summary>
    /// <param name="finalLifeTime">Финальный таймкод</param>
    public void StopLifetimeCalculation(long finalLifeTime)
    {
      // A stop without a running start leaves the final value untouched.
      if (!_lifetimeStopwatch.IsRunning)
      {
        return;
      }
      _finalLifetime = finalLifeTime;
      _lifetimeStopwatch.Stop();
    }

    /// <summary>
    /// Клонировать детекционный объект
    /// </summary>
    /// <returns>Клон детекционного объекта</returns>
    public IDetectorTrackingObject Clone()
    {
      // The clone starts fresh: it has no history, selection, event args or lifetime timing, and
      // any update watcher starts again from zero.
      return new DetectorTrackingObject(_trackingObject.Clone(), _isExpiringLifetime, VmdaSource);
    }

    /// <summary>
    /// Надо ли скрывать установленную извне обезличку
    /// </summary>
    /// <param name="allowShowPrivacyVideo">Разрешен ли показ у пользователя без учета стас</param>
    /// <param name="restrictions">Разрешен ли показ у пользователя в соответствии со стас</param>
    /// <returns>True, если обезличку необходимо удалить</returns>
    public bool ShouldBeMasked(bool allowShowPrivacyVideo, PrivacyRestrictions restrictions)
    {
      // Without a detector, or when the user may see privacy video, masking never applies.
      if (Detector == null || allowShowPrivacyVideo)
        return false;

      // Privacy masks are masked regardless of restrictions.
      if (IsPrivacyMask)
        return true;

      // For personal-data types, only the restriction for this type decides. For all other types,
      // only the privacy-detector flag decides.
      var hasRestrictions = restrictions.GetFor(CurrentObjectType);
      if (PrivacyRestrictions.IsPersonalDataObjectType(CurrentObjectType))
        return hasRestrictions; // только restrictions учитываем
      return IsPrivacyDetectorInfo.GetValueOrDefault(); // restrictions игнорим
    }

    /// <summary>
    /// Надо ли показывать картинку с малыми детектами, если она прошла обезличку
    /// </summary>
    /// <param name="allowShowPrivacyVideo">Разрешений ли показ без учета стас</param>
    /// <param name="restrictions">Разрешенные типы событий</param>
    /// <returns>True если необходимо показывать карточку со сдампом данного объекта детекции</returns>
    public bool AllowRemoveMask(bool allowShowPrivacyVideo, PrivacyRestrictions restrictions)
    {
      // Removal is possible only for tracks and only when the user may see privacy video.
      if (Detector == null || !IsTrack || !allowShowPrivacyVideo)
        return false;
      if (IsPrivacyMask)
        return true;
      if (PrivacyRestrictions.IsPersonalDataObjectType(CurrentObjectType))
      {
        // This is the inverse of the restriction: removal is allowed when the type is not
        // restricted.
        bool isPrivateObject = !restrictions.GetFor(CurrentObjectType);
        return isPrivateObject; // restrictions учитываем
      }
      return IsPrivacyDetectorInfo.GetValueOrDefault(); // restrictions игнорим
    }

    #endregion

    #region IUIAHelpTextSupport

    /// <summary>
    /// См. <see cref="IUIAHelpTextSupport.HelpText" />
    /// </summary>
    public HelpText HelpText
    {
      get
      {
        var helpText = new HelpText();
        helpText.AddValue(nameof(ObjectId), ObjectId);
        helpText.AddValue(nameof(UniqueId), UniqueId);
        helpText.AddValue(nameof(ColorMask), ColorMask);
        helpText.AddValue(nameof(CurrentObjectType), CurrentObjectType.ToString());
        helpText.AddValue(nameof(CurrentTemperature), CurrentTemperature);
        helpText.AddValue(nameof(IsBinaryMask), IsBinaryMask);
        helpText.AddValue(nameof(IsBones), IsBones);
        helpText.AddValue(nameof(IsColorMask), IsColorMask);
        helpText.AddValue(nameof(IsMask), IsMask);
        helpText.AddValue(nameof(IsMotionMask), IsMotionMask);
        helpText.AddValue(nameof(IsObjectCountMask), IsObjectCountMask);
        helpText.AddValue(nameof(IsPeopleCounterMask), IsPeopleCounterMask);
        helpText.AddValue(nameof(IsOrphan), IsOrphan);
        helpText.AddValue(nameof(IsPrivacyMask), IsPrivacyMask);
        helpText.AddValue(nameof(IsQueueMask), IsQueueMask);
        helpText.AddValue(nameof(IsSelected), IsSelected);
        helpText.AddValue(nameof(IsTrack), IsTrack);
        helpText.AddValue(nameof(IsWaterLevelMask), IsWaterLevelMask);
        helpText.AddValue(nameof(WaterLevelParams), WaterLevelParams);
        helpText.AddValue(nameof(CurrentTop), CurrentTop);
        helpText.AddValue(nameof(CurrentLeft), CurrentLeft);
        helpText.AddValue(nameof(CurrentRight), CurrentRight);
        helpText.AddValue(nameof(CurrentBottom), CurrentBottom);
        helpText.AddValue(nameof(CurrentTimestamp), CurrentTimestamp);
        helpText.AddValue(nameof(IsPrivacyDetectorInfo), IsPrivacyDetectorInfo);
        return helpText;
      }
    }

    #endregion
  }
}
