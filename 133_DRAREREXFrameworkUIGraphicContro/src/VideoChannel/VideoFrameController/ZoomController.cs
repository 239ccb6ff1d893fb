using System;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DigitalZoom;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Zoom;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController
{
    /// <summary>
    /// Контроллер масштаба видеопотока.
    /// </summary>
    public partial class ZoomController : IZoomController
    {
        #region Private fields

        /// <summary>
        /// Графический элемент видеопотока.
        /// </summary>
        private readonly IVideoChannelElementsView _elementsView;

        /// <summary>
        /// Видеопоток.
        /// </summary>
        private readonly IVideoChannelView _channelView;

        /// <summary>
        /// Стратегия масштабирования видеопотока.
        /// </summary>
        private readonly IUniversalZoomStrategy _zoomStrategy;

        /// <summary>
        /// Представление масштабируемого видеопотока.
        /// </summary>
        private readonly ZoomViewPresenter _zoomViewPresenter;

        /// <summary>
        /// Видеокадр.
        /// </summary>
        private readonly IVideoFrame _frame;

        /// <summary>
        /// Данные автослежения.
        /// </summary>
        private readonly AutoTracking _autoTracking;

        /// <summary>
        /// Параметры масштаба видеопотока по умолчанию.
        /// </summary>
        private DefaultDigitalZoomParameters _defaultZoomInfo;

        /// <summary>
        /// Параметры масштаба в начальном состоянии.
        /// </summary>
        private DefaultDigitalZoomParameters _initialZoomInfo;

        /// <summary>
        /// Ожидание восстановления видеопотока к начальному состоянию.
        /// </summary>
        private bool _waitForInitialZoom;

        /// <summary>
        /// Время последнего запуска алгоритма автослежения.
        /// </summary>
        private DateTime _lastAutoTrackingTime;

        /// <summary>
        /// Цифровой масштаб.
        /// </summary>
        private IDigitalOnScreenZoom _digitalZoom;

        /// <summary>
        /// Адаптер PTZ камеры.
        /// </summary>
        private ICameraAdapter _cameraAdapter;

        /// <summary>
        /// Видеопоток.
        /// </summary>
        private IVideoChannel _channel;
        #endregion private fields

        #region Constructor

        public ZoomController(IVideoChannelView view)
        {
            _channelView = view;
            _elementsView = view.Elements.View;
            _frame = view.VideoFrame;
            _autoTracking = new AutoTracking();
            _zoomStrategy = _frame.ZoomStrategy;

            _zoomViewPresenter = new ZoomViewPresenter(_channelView);

            // Builds defaults from the current video state before Start; the slider is still null
            // then, so only the fields are set.
            clearDefaultZoomInfo(true);

            _waitForInitialZoom = false;
            _lastAutoTrackingTime = DateTime.MinValue;
        }
        #endregion Constructor

        #region Public methods

        /// <summary>
        /// Запустить работу контроллера.
        /// </summary>
        public void Start(IVideoChannel channel)
        {
            _channel = channel;
            setCameraAdapter(channel.Camera);
            setDigitalZoom(_elementsView.DigitalZoom);

            _channel.VideoSourceChanged += channel_VideoSourceChanged;
            _channel.StateController.ChangeDigitalZoomVisibilityRequested += channel_ChangeDigitalZoomVisibilityRequested;

            _zoomStrategy.VideoBoundsChanged += zoomStrategy_VideoBoundsChanged;

            _zoomViewPresenter.Start(channel);

            _zoomStrategy.ZoomStepsChanged += zoomStrategy_ZoomStepsChanged;
            _channelView.ClientSizeChanged += changeViewSizeRequested;
            _frame.VideoSourceSizeChanged += changeViewSizeRequested;
            _frame.Panomorph.PanomorphSettingsChanged += frame_PanomorphSettingsChanged;

            subscribeOnZoomViewPresenter();

            // The strategy starts after all subscriptions, so its first bounds and step events
            // reach the handlers; the first size pass follows.
            _zoomStrategy.Start();
            changeViewSize();
        }

        /// <summary>
        /// Остановить работу контроллера.
        /// </summary>
        public void Stop()
        {
            _channel.VideoSourceChanged -= channel_VideoSourceChanged;
            _channel.StateController.ChangeDigitalZoomVisibilityRequested -= channel_ChangeDigitalZoomVisibilityRequested;

            _zoomStrategy.VideoBoundsChanged -= zoomStrategy_VideoBoundsChanged;

            _zoomViewPresenter.Stop();

            _zoomStrategy.ZoomStepsChanged -= zoomStrategy_ZoomStepsChanged;
            _channelView.ClientSizeChanged -= changeViewSizeRequested;
            _frame.VideoSourceSizeChanged -= changeViewSizeRequested;
            _frame.Panomorph.PanomorphSettingsChanged -= frame_PanomorphSettingsChanged;

            unsubscribeFromZoomViewPresenter();

            _zoomStrategy.Stop();

            // The slider is unsubscribed before it is set to null, because unsubscribing does
            // nothing once it is null.
            unsubscribeFromDigitalZoomSlider();
            _digitalZoom = null;
            setCameraAdapter(null);
        }

        /// <summary>
        /// Переключить режим редактирования.
        /// </summary>
        /// <param name="isEditingMode">true, если включить режим редактирования.</param>
        public void SetLayoutEditingMode(bool isEditingMode)
        {
            if (_digitalZoom == null) return;

            if (isEditingMode)
            {
                _digitalZoom.IsEditMode = true;
                // While editing, the slider's default mark follows the live fit value instead of
                // the stored default.
                _digitalZoom.DefaultZoomValue = _zoomStrategy.GetEquilibratedZoomValue();

                // Under auto-fit, entering edit mode moves the image back to the stored default
                // with animation.
                if (AutoFitEnabled)
                    _zoomStrategy.ExecuteZoomParameters(_defaultZoomInfo.ZoomParameters, false);
            }
            else
            {
                _digitalZoom.DefaultZoomValue = _defaultZoomInfo.ZoomParameters.ZoomValue;
                _digitalZoom.IsEditMode = false;
            }

            _digitalZoom.IsAutoFitEnabled = AutoFitEnabled;
        }
        
        /// <summary>
        /// Задать адаптер PTZ камеры.
        /// </summary>
        /// <param name="cameraAdapter">Адаптер PTZ камеры.</param>
        private void setCameraAdapter(ICameraAdapter cameraAdapter)
        {
            _cameraAdapter = cameraAdapter;
        }

        /// <summary>
        /// Проверить доступность команды перемещения точка 2 точка.
        /// </summary>
        /// <returns>true, если команда поддерживается и доступна.</returns>
        public bool IsPointMoveCommandAvailable()
        {
            // Camera point-move is offered only while the digital zoom is at its default, so
            // camera and digital moves are not mixed.
            return IsDefaultZoom() && isTelemetryCommandAvailable(telemetryCapabilities => telemetryCapabilities.IsPointMoveSupported);
        }

        /// <summary>
        /// Проверить доступность команды зоны масштабирования.
        /// </summary>
        /// <returns>true, если команда поддерживается и доступна.</returns>
        public bool IsAreaZoomCommandAvailable()
        {
            return IsDefaultZoom() && IsTelemetryAreaZoomCommandAvailable();
        }

        /// <summary>
        /// Проверить, отображен ли цифровой масштаб.
        /// </summary>
        public bool IsDigitalZoomControlVisible
        {
            get
            {
                return _channelView.IsSelected && _digitalZoom?.IsVisible == true;
            }
        }

        /// <summary>
        /// Проверить доступность команды зоны масштабирования.
        /// </summary>
        /// <returns>true, если команда поддерживается и доступна.</returns>
        public bool IsTelemetryAreaZoomCommandAvailable()
        {
            return isTelemetryCommandAvailable(telemetryCapabilities => telemetryCapabilities.IsAreaZoomSupported);
        }

        /// <summary>
        /// Проверить доступность команды PTZ камеры.
        /// </summary>
        /// <param name="capabilityChecker">Проверка возможностей телеметрии.</param>
        /// <returns>true, если команда доступна.</returns>
        private bool isTelemetryCommandAvailable(Func<ITelemetryCapabilities, bool> capabilityChecker)
        {
            // _cameraAdapter is checked last; the earlier conditions short-circuit before it is
            // dereferenced.
            return _channel != null
                && !_channel.IsVideoFrozen
                && _channel.IsMonitoringState()
                && _elementsView.VideoFramePtzControlsSwitcher.IsVisible
                && _cameraAdapter.CheckTelemetryCapabilities(capabilityChecker);
        }
        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Источник видеопотока был изменён.
        /// </summary>
        private void channel_VideoSourceChanged(object sender, EventArgs e)
        {
            setCameraAdapter(_channel.Camera);
        }

        /// <summary>
        /// Обработать запрос на показ цифрового масштаба.
        /// </summary>
        private void channel_ChangeDigitalZoomVisibilityRequested(object sender, EventArgs e)
        {
            if (_digitalZoom == null) return;

            _digitalZoom.IsVisible = !_digitalZoom.IsVisible;
        }

        /// <summary>
        /// Проверить, соответствуют ли текущие параметры масштаба параметрам автоподгонки.
        /// </summary>
        private bool isAutoFitted => AutoFitEnabled &&
            (_defaultZoomInfo.ZoomParameters.IsEmpty ||
            _zoomStrategy.CurrentZoomParameters.Equals(_defaultZoomInfo.ZoomParameters));

        /// <summary>
        /// Проверить, показывает ли изображение начальные параметры масштаба.
        /// </summary>
        private bool isInitialZoomNow => _zoomStrategy.CurrentZoomParameters.Equals(_initialZoomInfo.ZoomParameters);

        /// <summary>
        /// Проверить, работает ли автоподгонка.
        /// </summary>
        private bool isAutoFitWorking
        {
            get => _autoTracking.AutoFitWorking;
            // Auto-fit can only be marked working while both auto-tracking availability and
            // auto-fit are on; any other setting stores false.
            set => _autoTracking.AutoFitWorking = AutoTrackingAvailable && AutoFitEnabled && value;
        }

        /// <summary>
        /// Получить и задать значение, показывающее, доступен ли режим автоматического сопровождения (автослежения).
        /// </summary>
        public bool AutoTrackingAvailable
        {
            get => _autoTracking.AutoTrackingAvailable;
            set
            {
                _autoTracking.AutoTrackingAvailable = value;

                // Withdrawing availability also turns tracking off, because SetAutoTrackingEnabled
                // combines the request with availability.
                if (!value && autoTrackingEnabled) SetAutoTrackingEnabled(false, false);
            }
        }

        /// <summary>
        /// Получить и задать значение, показывающее, включена ли автоподгонка.
        /// </summary>
        public bool AutoFitEnabled
        {
            get => _autoTracking.AutoFitEnabled;
            private set
            {
                // Returns on an unchanged value, so setting the same value does not reset the
                // defaults.
                if (_autoTracking.AutoFitEnabled == value) return;

                _autoTracking.AutoFitEnabled = value;

                if (value)
                {
                    // Turning auto-fit on makes the current fit value both the default and the
                    // initial zoom; turning it off resets them from the current panomorph state
                    // and clears the tracking area.
                    setDefaultAndInitialZoom(DefaultDigitalZoomParameters.DefaultZoom(_zoomStrategy.GetEquilibratedZoomValue()));
                }
                else
                    clearDefaultZoomInfo(true);

                isAutoFitWorking = value;
                // Skipped while no slider is set, like the other slider accesses here; Start
                // passes the current value to the slider.
                if (_digitalZoom != null) _digitalZoom.IsAutoFitEnabled = value;
            }
        }

        /// <summary>
        /// Отключить автоподгонку.
        /// </summary>
        private void tryOffAutoFit()
        {
            // Only in layout editing mode does user zooming switch auto-fit off for good;
            // otherwise it just stops auto-fit from working until it is restarted.
            if (_digitalZoom?.IsEditMode == true) AutoFitEnabled = false;

            isAutoFitWorking = false;
        }

        /// <summary>
        /// Получить значение, показывающее, включено ли автоматическое сопровождение (автослежение).
        /// </summary>
        private bool autoTrackingEnabled => _autoTracking.AutoTrackingEnabled;

        /// <summary>
        /// Задать активность режима автоматического сопровождения (автослежения).
        /// </summary>
        /// <param name="isEnabled">true, если режим включён.</param>
        /// <param name="resetDefaultZoom">true, если нужно задать текущие границы масштаба как границы по умолчанию.</param>
        public void SetAutoTrackingEnabled(bool isEnabled, bool resetDefaultZoom)
        {
            // Tracking can only be on while it is available; a request that leaves the state
            // unchanged is ignored.
            bool newAutoTracking = AutoTrackingAvailable && isEnabled;
            if (newAutoTracking == _autoTracking.AutoTrackingEnabled) return;

            _autoTracking.AutoTrackingEnabled = newAutoTracking;

            // The tracking flag is stored even without a slider; only the slider state and the
            // default area wait for it.
            if (_digitalZoom == null) return;

            if (newAutoTracking)
            {
                if (resetDefaultZoom)
                    _autoTracking.SetDefaultZoom(_zoomStrategy.CurrentZoomBounds);

                // The manual slider is disabled while tracking drives the zoom, and enabled again
                // when tracking stops.
                _digitalZoom.IsDigitalZoomAvailable = false;
            }
            else
                _digitalZoom.IsDigitalZoomAvailable = true;
        }

        /// <summary>
        /// Размер отмасштабированного видеопотока.
        /// </summary>
        public Size ZoomedVideoSize
        {
            get
            {
                var zoomedVideoSize = _zoomStrategy.ZoomedVideoSize;

                // A zero width or height means the strategy has not measured the video yet, so the
                // client size of the frame is used instead.
                if (zoomedVideoSize.Width == 0 || zoomedVideoSize.Height == 0)
                    return _channelView.VideoFrameClientSize;

                return zoomedVideoSize;
            }
        }

        /// <summary>
        /// Требуемый размер видео.
        /// </summary>
        public Size RequiredVideoSize
        {
            get
            {
                var requiredVideoSize = _zoomStrategy.RequiredVideoSize;

                // Same fallback as ZoomedVideoSize: zero width or height returns the frame client
                // size.
                if (requiredVideoSize.Width == 0 || requiredVideoSize.Height == 0)
                    return _channelView.VideoFrameClientSize;

                return requiredVideoSize;
            }
        }

        /// <summary>
        /// Стратегия масштабирования видеопотока.
        /// </summary>
        public IUniversalZoomStrategy ZoomStrategy => _zoomStrategy;

        /// <summary>
        /// Параметры масштабирования видеопотока по умолчанию (при максимальном удалении без искажения).
        /// </summary>
        public DigitalZoomParameters DefaultZoomParameters => _defaultZoomInfo.ZoomParameters;

        /// <summary>
        /// Задать цифровой масштаб.
        /// </summary>
        /// <param name="digitalZoom">Цифровой масштаб.</param>
        private void setDigitalZoom(IDigitalOnScreenZoom digitalZoom)
        {
            _digitalZoom = digitalZoom;
            // Steps are set before subscribing and updating, so the first updateZoom already works
            // on valid steps.
            _digitalZoom.InitZoomSteps(_zoomStrategy.GetZoomSteps());
            _digitalZoom.IsAutoFitEnabled = AutoFitEnabled;

            subscribeOnDigitalZoomSlider();
            updateZoom();
        }

        /// <summary>
        /// Обновить режим camera-pan после изменения режима выделенности или состояния видеопотока.
        /// </summary>
        /// <param name="isActive">true, если видеопоток находится в активном состоянии.</param>
        public void UpdateChannelSelectingAndIdleState(bool isActive)
        {
            _zoomViewPresenter.UpdateChannelSelectingAndIdleState(isActive);
        }

        /// <summary>
        /// Сохранить текущее состояние цифрового масштаба.
        /// </summary>
        public void SaveCurrentZoomParameters()
        {
            _initialZoomInfo = getCurrentZoomParametersOrDefault(false);
        }

        /// <summary>
        /// Восстановить начальное состояние цифрового масштаба.
        /// </summary>
        public void RestoreCurrentZoomParameters()
        {
            applyInitialZoom(_initialZoomInfo);
        }

        /// <summary>
        /// Проверить, масштабирован ли видеопоток.
        /// </summary>
        /// <returns>true, если видеопоток масштабирован.</returns>
        public bool IsZoomed()
        {
            return _zoomStrategy.IsZoomed();
        }

        /// <summary>
        /// Проверить, равны ли текущие параметры масштаба параметрам по умолчанию.
        /// </summary>
        /// <returns>true, если параметры масштаба равны параметрам по умолчанию.</returns>
        public bool IsDefaultZoom()
        {
            return _zoomStrategy.CurrentZoomParameters.Equals(_defaultZoomInfo.ZoomParameters);
        }

        /// <summary>
        /// Значение масштаба видеопотока.
        /// </summary>
        public float CurrentZoomValue => _zoomStrategy.CurrentZoomValue;

        /// <summary>
        /// Установить параметры масштаба по умолчанию.
        /// </summary>
        /// <param name="autoFit">true, если нужно включить автподгонку.</param>
        /// <param name="defaultInfo">Параметры по умолчанию.</param>
        public void SetDefaultZoom(bool autoFit, DefaultDigitalZoomParameters defaultInfo)
        {
            AutoFitEnabled = autoFit;

            // Under auto-fit the setter has already made the fit both default and initial, so the
            // given parameters are used only when auto-fit is off.
            if (!AutoFitEnabled)
            {
                setDefaultAndInitialZoom(adjustDefaultZoomParameters(defaultInfo));
                applyInitialZoom(_defaultZoomInfo);
            }
        }

        /// <summary>
        /// Выполнить операцию Получить ближний план.
        /// </summary>
        /// <param name="point">Точка.</param>
        public void ExecuteMoveToPoint(PointF point)
        {
            if (_zoomViewPresenter.IsZoomOperationsAvailable &&
                _zoomStrategy.ExecuteMoveToPoint(point)) tryOffAutoFit();
        }

        /// <summary>
        /// Сбросить параметры цифрового масштаба.
        /// </summary>
        /// <param name="resetDefaultInfo">true, если нужно сбросить параметры по умолчанию.</param>
        public void ResetZoom(bool resetDefaultInfo = false)
        {
            // With false, the stored defaults are kept and the image is only moved to the adjusted
            // default parameters.
            if (resetDefaultInfo) clearDefaultZoomInfo(false);

            var info = adjustDefaultZoomParameters(null);

            executeZoomParameters(info.ZoomParameters, true);

            initDigitalZoomControlValues(false);
        }

        /// <summary>
        /// Вернуть видеопоток в начальное состояние.
        /// </summary>
        /// <param name="initialInfo">Начальные параметры видеопотока.</param>
        private void applyInitialZoom(DefaultDigitalZoomParameters initialInfo)
        {
            // Nothing happens when the image already shows the initial parameters, so the wait
            // flag is never set when no bounds change would follow to clear it.
            if (isInitialZoomNow) return;

            // Set before the zoom is run, so updateZoom can take the tracking area from the bounds
            // once the initial zoom is reached.
            _waitForInitialZoom = true;
            executeZoomParameters(initialInfo.ZoomParameters, true);
            initDigitalZoomControlValues(false);
        }

        /// <summary>
        /// Сбросить параметры цифрового масштаба.
        /// </summary>
        /// <param name="clearAutoTracking">true, если нужно сбросить автоматическое сопровождение (автослежение).</param>
        private void clearDefaultZoomInfo(bool clearAutoTracking)
        {
            setDefaultAndInitialZoom(adjustDefaultZoomParameters(null));

            if (clearAutoTracking) _autoTracking.SetDefaultZoom(RectangleF.Empty);
        }

        /// <summary>
        /// Задать параметры масштаба по умолчанию в цифровом масштабе.
        /// </summary>
        /// <param name="defaultZoom">Параметры масштаба по умолчанию в цифровом масштабе.</param>
        /// <param name="defaultOnly">true, если нужно задать только текущие параметры масштаба без изменения начальных параметров масштаба.</param>
        private void setDefaultAndInitialZoom(DefaultDigitalZoomParameters defaultZoom, bool defaultOnly = false)
        {
            _defaultZoomInfo = defaultZoom;
            if (!defaultOnly) _initialZoomInfo = defaultZoom;
            initDigitalZoomControlValues(defaultOnly);
        }

        /// <summary>
        /// Обработать запрос на приближение к следующей или предыдущей ступени цифрового масштаба.
        /// </summary>
        /// <param name="sender">Отправитель события.</param>
        /// <param name="e">Параметры события.</param>
        private void zoomViewPresenter_ZoomToNextOrPreviousStepRequested(object sender, KeyValueDataEventArgs<double, Point?> e)
        {
            if (_digitalZoom == null) return;

            // Direction of a still-running animation: positive while zooming in toward
            // FinalZoomValue, negative while zooming out, zero when idle. Steps are taken from
            // FinalZoomValue, not the current value, so repeated wheel ticks chain from the
            // animation's target.
            var wheelDirection = Math.Sign(_zoomStrategy.FinalZoomValue - _zoomStrategy.CurrentZoomValue);

            var zoomValue = e.Key > 0 ?
                _digitalZoom.GetNextZoomStep(_zoomStrategy.FinalZoomValue) :
                _digitalZoom.GetPreviousZoomStep(_zoomStrategy.FinalZoomValue);

            var stepDirection = Math.Sign(zoomValue - _zoomStrategy.FinalZoomValue);

            // A wheel step against the running animation stops it where it is instead of
            // reversing; for example, while animating from 2 toward 4, a step whose target lies
            // below 4 just halts the zoom.
            if (wheelDirection != 0 && stepDirection != 0 && wheelDirection != stepDirection)
            {
                _zoomStrategy.StopAnimation();
                return;
            }

            // Scales the step by the magnitude of e.Key from the current value: current 2, step
            // target 3 and |e.Key| 0.5 give 2.5. A magnitude above 1 overshoots the step target.
            zoomValue = _zoomStrategy.CurrentZoomValue + (zoomValue - _zoomStrategy.CurrentZoomValue) * Math.Abs((float)e.Key);

            executeZoom(zoomValue, e.Value);
        }

        /// <summary>
        /// Обработать запрос на выполнение команды перехода к заданной точке.
        /// </summary>
        /// <param name="sender">Отправитель события.</param>
        /// <param name="e">Параметры события.</param>
        private void zoomViewPresenter_MoveToPointRequested(object sender, DataEventArgs<Point> e)
        {
            if (_zoomViewPresenter.IsZoomOperationsAvailable &&
                _zoomStrategy.ExecuteMoveToPoint(e.Data, false)) tryOffAutoFit();
        }

        /// <summary>
        /// Обработать запрос на смещение видеопотока к желаемому месту.
        /// </summary>
        /// <param name="sender">Отправитель события.</param>
        /// <param name="e">Параметры события.</param>
        private void zoomViewPresenter_MouseDragRequested(object sender, KeyValueDataEventArgs<Point, Point> e)
        {
            executeDrag(e.Key, e.Value);
        }

        /// <summary>
        /// Обработать запрос на масштабирование видеопотока в отмеченной пользователем области.
        /// </summary>
        /// <param name="sender">Отправитель события.</param>
        /// <param name="e">Параметры события.</param>
        private void zoomViewPresenter_AreaZoomRequested(object sender, DataEventArgs<RectangleF> e)
        {
            // A user-drawn area zooms in window coordinates and switches auto-fit off.
            executeAreaZoom(e.Data, false, true);
        }

        /// <summary>
        /// Событие, зарегистрировавшее завершение подготовительного этапа отображения видеоизображения.
        /// </summary>
        private void zoomViewPresenter_FramePrepareSceneExecuted(object sender, EventArgs e)
        {
            executeAutoTrackingAnimation();
        }

        /// <summary>
        /// Обработать запрос на изменение масштаба изображения в цифровом масштабе.
        /// </summary>
        private void digitalZoomSlider_ZoomChangeRequested(object sender, DataEventArgs<float> e)
        {
            // Zero and values already equal to the target at two digits are ignored, so the slider
            // echoing our own update does not start a new zoom.
            if (!MathHelper.FloatEqual(e.Data, 0.0f, 2) &&
                !MathHelper.FloatEqual(_zoomStrategy.FinalZoomValue, e.Data, 2))
                executeZoom(e.Data, null);
        }

        /// <summary>
        /// Обработать запрос на восстановление масштаба изображения в цифровом масштабе в значение по умолчанию.
        /// </summary>
        private void digitalZoomSlider_DefaultZoomRequested(object sender, EventArgs e)
        {
            // Returns to the default with animation; under auto-fit the fit starts working again.
            _zoomStrategy.ExecuteZoomParameters(_defaultZoomInfo.ZoomParameters, false);

            if (AutoFitEnabled)
                isAutoFitWorking = true;
        }

        /// <summary>
        /// Обработать запрос на переключение режима автоподгона масштаба изображения в цифровом масштабе.
        /// </summary>
        private void digitalZoomSlider_FitRequested(object sender, EventArgs e)
        {
            SwitchAutoFit();
        }

        /// <summary>
        /// Переключить режим автоподгонки.
        /// </summary>
        public void SwitchAutoFit()
        {
            AutoFitEnabled = !AutoFitEnabled;
            // Runs after the toggle, which has replaced the default, so the image animates to the
            // new default of the mode just chosen.
            _zoomStrategy.ExecuteZoomParameters(_defaultZoomInfo.ZoomParameters, false);
        }

        /// <summary>
        /// Задать соответствующие заданному масштабу параметры умолчания.
        /// </summary>
        /// <param name="defaultInfo">Масштаб.</param>
        private DefaultDigitalZoomParameters adjustDefaultZoomParameters(DefaultDigitalZoomParameters defaultInfo)
        {
            // Saved defaults are used only while their panomorph mode, and camera position when
            // panomorph is on, match the live video; otherwise defaults come from the current
            // video settings.
            var result = checkDefaultZoomParameters(defaultInfo)
                ? defaultInfo
                : getCurrentZoomParametersOrDefault(true);

            // A zero zoom value is not a valid default, so the first zoom step replaces it and the
            // zoom point is kept.
            if (MathHelper.FloatEqual(result.ZoomParameters.ZoomValue, 0f))
            {
                result = new DefaultDigitalZoomParameters(result.IsPanomorphOn, result.CameraPosition,
                    new DigitalZoomParameters(result.ZoomParameters.ZoomPoint,
                        _zoomStrategy.GetZoomSteps().First()));
            }

            return result;
        }

        /// <summary>
        /// Получить текущие параметры масштаба видеопотока цифрового масштаба или параметры цифрового масштаб умолчанию.
        /// </summary>
        /// <param name="defaultDigitalZoom">true, если параметры цифрового масштаба по умолчанию.</param>
        private DefaultDigitalZoomParameters getCurrentZoomParametersOrDefault(bool defaultDigitalZoom)
        {
            // Without panomorph settings (no video data yet, for example) the plain default at the
            // first step is used.
            if (_frame.VideoData?.PanomorphSettings == null)
                return DefaultDigitalZoomParameters.DefaultZoom(_zoomStrategy.GetZoomSteps().First());

            var panomorphSettings = _frame.VideoData.PanomorphSettings;
            // A hemisphere panomorph view defaults to the point (0, 0); other views use the
            // standard default zoom at the first step. With false, the current parameters are
            // kept.
            var digitalZoom = defaultDigitalZoom
                ? (panomorphSettings.IsPanomorphOn &&
                   panomorphSettings.ViewType == PanomorphViewType.Hemisphere
                    ? new DigitalZoomParameters(new PointF(0, 0), _zoomStrategy.GetZoomSteps().First())
                    : DigitalZoomParameters.DefaultZoom(_zoomStrategy.GetZoomSteps().First()))
                : _zoomStrategy.CurrentZoomParameters;

            return new DefaultDigitalZoomParameters(panomorphSettings.IsPanomorphOn,
                panomorphSettings.PanomorphCameraPosition, digitalZoom);
        }

        /// <summary>
        /// Проверить, фактические панамофные параметры совпадают с параметрами по умолчанию.
        /// </summary>
        /// <param name="defaultInfo">Параметры панамофки по умолчанию.</param>
        /// <returns>True, если совпадают.</returns>
        private bool checkDefaultZoomParameters(DefaultDigitalZoomParameters defaultInfo)
        {
            // Null defaults or no panomorph data never match, which makes
            // adjustDefaultZoomParameters build defaults from the current state.
            if (defaultInfo == null || _frame.VideoData == null || _frame.VideoData.PanomorphSettings == null)
                return false;

            IImmervisionPanomorphSettings panomorphSettings = _frame.VideoData.PanomorphSettings;

            // Camera position matters only when panomorph is on; with it off, the mode alone has
            // to match.
            return defaultInfo.IsPanomorphOn == panomorphSettings.IsPanomorphOn &&
                   (!panomorphSettings.IsPanomorphOn ||
                    defaultInfo.CameraPosition == panomorphSettings.PanomorphCameraPosition);
        }

        /// <summary>
        /// Выполнить анимацию изменения масштаба видеопотока при автоматическом сопровождении (автослежении).
        /// </summary>
        private void executeAutoTrackingAnimation()
        {
            // Runs on every prepared frame but does work only while tracking or auto-fit is
            // running, and at most once per AutoTrackingDelay milliseconds.
            if (!autoTrackingEnabled && !isAutoFitWorking) return;

            var detectorTrackingResult = _frame.DetectorTrackingResult;

            if (detectorTrackingResult == null) return;
            var now = DateTime.Now;

            if ((now - _lastAutoTrackingTime).TotalMilliseconds >= _zoomStrategy.AutoTrackingDelay)
            {
                _lastAutoTrackingTime = now;

                var zoomBounds = _autoTracking.GetZoomAreaByDetectorTracking(detectorTrackingResult);

                // An empty area or one equal to the current bounds is skipped, so tracking does
                // not restart the same zoom every period. Tracking zoom never switches auto-fit
                // off.
                if (!zoomBounds.IsEmpty && !MathHelper.RectangleEqual(zoomBounds, _zoomStrategy.CurrentZoomBounds))
                    executeAreaZoom(zoomBounds, true, false);
            }
        }

        /// <summary>
        /// Обработать изменение размера области видеопотока.
        /// </summary>
        public void ProcessViewSizeChange()
        {
            changeViewSize();
        }

        /// <summary>
        /// Обработать событие изменения размера области видеопотока.
        /// </summary>
        private void changeViewSize()
        {
            // Without a known source size there is nothing to fit, so the strategy is left
            // untouched until a later size event.
            if (_frame.ActualVideoSourceSize.IsEmpty) return;

            // Both values are captured before ChangeViewSize, because afterwards the equilibrated
            // value and the current parameters describe the new size and could no longer show
            // whether the image was auto-fitted.
            var wasAutoFitted = isAutoFitted;
            var oldZoomValue = _zoomStrategy.GetEquilibratedZoomValue();

            var videoSize = VideoHelper.CorrectVideoSize(_channelView.VideoFrameBoundsSize, _channelView.CurrentAspectRatio);
            // Outside immersion, or when a visible channel shows panomorph, the strategy gets the
            // full frame bounds; otherwise it gets the aspect-corrected video size.
            var needViewSize = !_channelView.IsImmersion
                || _channelView.IsVisible && _channelView.VideoFrame.Panomorph.IsPanomorphModeActive;
            
            _zoomStrategy.ChangeViewSize(videoSize, _channelView.VideoFrameClientSize,
                needViewSize
                ? _channelView.VideoFrameBoundsSize
                : videoSize);

            if (AutoFitEnabled)
            {
                if (!_channelView.Size.IsEmpty)
                {
                    var newZoomValue = _zoomStrategy.GetEquilibratedZoomValue();

                    // Four digits of precision: a tiny resize that leaves the fit value unchanged
                    // keeps the stored defaults and the user's zoom.
                    if (!MathHelper.FloatEqual(newZoomValue, oldZoomValue, 4))
                    {
                        var defaultInfoWasEmpty = _defaultZoomInfo.ZoomParameters.IsEmpty;

                        // When the image was auto-fitted only the default is replaced, so the
                        // initial zoom saved earlier is kept; otherwise both become the new fit.
                        setDefaultAndInitialZoom(DefaultDigitalZoomParameters.DefaultZoom(newZoomValue),
                            wasAutoFitted);

                        // Tracking bounds are refreshed even while auto-fit is only working, but
                        // the image itself is moved to the new default only if it showed the old
                        // default or had no default yet, so a user's own zoom is not overwritten.
                        if (defaultInfoWasEmpty || wasAutoFitted || isAutoFitWorking)
                        {
                            if (autoTrackingEnabled)
                                _autoTracking.SetDefaultZoom(_zoomStrategy.GetEquilibratedZoomBounds());

                            if (defaultInfoWasEmpty || wasAutoFitted)
                                _zoomStrategy.ExecuteZoomParameters(_defaultZoomInfo.ZoomParameters, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Выполнить операцию перехода к заданному значению переменной состояния видеопотока.
        /// </summary>
        /// <param name="zoomParameters">Параметры желаемого масштаба видеопотока.</param>
        /// <param name="instant">true, если требуется незамедлительное исполнение команды.</param>
        private void executeZoomParameters(DigitalZoomParameters zoomParameters, bool instant)
        {
            // Every user zoom goes through here, switching auto-fit off and clearing any area
            // selection before the strategy moves.
            tryOffAutoFit();
            _elementsView.AreaZoomView.ResetArea();

            _zoomStrategy.ExecuteZoomParameters(zoomParameters, instant);
        }

        /// <summary>
        /// Выполнить масштабирование видеопотока.
        /// </summary>
        /// <param name="zoomValue">Величина масштабирования видеопотока.</param>
        /// <param name="zoomPoint">Новый центр видеопотока в координатах окна видеопотока.</param>
        private void executeZoom(float zoomValue, Point? zoomPoint)
        {
            tryOffAutoFit();
            _elementsView.AreaZoomView.ResetArea();

            if (zoomPoint != null)
            {
                // The point is given in window coordinates and also converted to root coordinates
                // for the strategy.
                _zoomStrategy.ExecuteZoom(zoomValue, zoomPoint, _elementsView.ClientPointToRoot(zoomPoint.Value));
            }
            else
                _zoomStrategy.ExecuteZoom(zoomValue, null, null);
        }

        /// <summary>
        /// Выполнить масштабирование видеопотока в заданной области.
        /// </summary>
        /// <param name="areaBounds">Границы области в координатах окна видеопотока.</param>
        /// <param name="useInputFrame">true, если нужно использовать фиксированный формат процентного соотношения исходного изображения.</param>
        /// <param name="offAutoFit">Требуется ли отключить автоподгонку.</param>
        private void executeAreaZoom(RectangleF areaBounds, bool useInputFrame, bool offAutoFit = false)
        {
            if (offAutoFit) tryOffAutoFit();
            _elementsView.AreaZoomView.ResetArea();

            if (useInputFrame)
                _zoomStrategy.ExecuteAreaZoomByInputVideo(areaBounds, false);
            else
                _zoomStrategy.ExecuteAreaZoom(areaBounds, false);
        }

        /// <summary>
        /// Выполнить смещение видеопотока к желаемому месту.
        /// </summary>
        /// <param name="newLocation">Новое местоположение.</param>
        /// <param name="oldLocation">Текущее местоположение.</param>
        private void executeDrag(Point newLocation, Point oldLocation)
        {
            tryOffAutoFit();
            _zoomStrategy.ExecuteDrag(newLocation, oldLocation);
        }

        /// <summary>
        /// Параметры панаморфки видеоданных были изменены.
        /// </summary>
        private void frame_PanomorphSettingsChanged(object sender, EventArgs e)
        {
            if (_digitalZoom == null) return;

            // A panomorph change makes the old defaults and tracking area invalid, so they are
            // rebuilt, applied at once, and the fit is measured again for the new view.
            clearDefaultZoomInfo(true);
            _zoomStrategy.ExecuteZoomParameters(_defaultZoomInfo.ZoomParameters, true);
            changeViewSize();
            initDigitalZoomControlValues();
        }

        /// <summary>
        /// Задать параметры цифрового масштаба.
        /// </summary>
        /// <param name="defaultOnly">true, если значения начальных параметров цифрового масштаба не трогать.</param>
        private void initDigitalZoomControlValues(bool defaultOnly = false)
        {
            if (_digitalZoom == null) return;

            // In edit mode the slider's default mark shows the live fit value, otherwise the
            // stored default.
            _digitalZoom.DefaultZoomValue = _digitalZoom.IsEditMode ? _zoomStrategy.GetEquilibratedZoomValue() : _defaultZoomInfo.ZoomParameters.ZoomValue;

            if (!defaultOnly) _digitalZoom.CurrentZoomValue = _zoomStrategy.CurrentZoomValue;
        }

        /// <summary>
        /// Размер видеопотока изменился.
        /// </summary>
        private void changeViewSizeRequested(object sender, EventArgs e)
        {
            changeViewSize();
        }

        /// <summary>
        /// Текущие границы видимости в цифровом масштабе обновлены.
        /// </summary>
        private void zoomStrategy_VideoBoundsChanged(object sender, EventArgs e)
        {
            updateZoom();
        }

        /// <summary>
        /// Обновить отображение состояния цифрового масштаба.
        /// </summary>
        private void updateZoom()
        {
            if (_digitalZoom == null) return;

            _zoomViewPresenter.SetZoomedState(_zoomStrategy.IsZoomed());
            _elementsView.UpdateZoomedWindowBounds();

            // When the awaited initial zoom is reached, its bounds become the tracking default and
            // the wait ends.
            if (_waitForInitialZoom && isInitialZoomNow)
            {
                _waitForInitialZoom = false;
                _autoTracking.SetDefaultZoom(_zoomStrategy.CurrentZoomBounds);
            }

            _digitalZoom.CurrentZoomValue = _zoomStrategy.CurrentZoomValue;
        }

        /// <summary>
        /// Список ступеней масштаба видеопотока изменён.
        /// </summary>
        private void zoomStrategy_ZoomStepsChanged(object sender, EventArgs e)
        {
            _digitalZoom?.InitZoomSteps(_zoomStrategy.GetZoomSteps());
        }

        /// <summary>
        /// Подписаться на события ViewPresenter'а.
        /// </summary>
        private void subscribeOnZoomViewPresenter()
        {
            _zoomViewPresenter.ZoomToNextOrPreviousStepRequested += zoomViewPresenter_ZoomToNextOrPreviousStepRequested;
            _zoomViewPresenter.MoveToPointRequested += zoomViewPresenter_MoveToPointRequested;
            _zoomViewPresenter.MouseDragRequested += zoomViewPresenter_MouseDragRequested;
            _zoomViewPresenter.AreaZoomRequested += zoomViewPresenter_AreaZoomRequested;
            _zoomViewPresenter.FramePrepareSceneExecuted += zoomViewPresenter_FramePrepareSceneExecuted;
        }

        /// <summary>
        /// Отписаться от событий ViewPresenter'а.
        /// </summary>
        private void unsubscribeFromZoomViewPresenter()
        {
            _zoomViewPresenter.ZoomToNextOrPreviousStepRequested -= zoomViewPresenter_ZoomToNextOrPreviousStepRequested;
            _zoomViewPresenter.MoveToPointRequested -= zoomViewPresenter_MoveToPointRequested;
            _zoomViewPresenter.MouseDragRequested -= zoomViewPresenter_MouseDragRequested;
            _zoomViewPresenter.AreaZoomRequested -= zoomViewPresenter_AreaZoomRequested;
            _zoomViewPresenter.FramePrepareSceneExecuted -= zoomViewPresenter_FramePrepareSceneExecuted;
        }

        /// <summary>
        /// Подписаться на события цифрового масштаба.
        /// </summary>
        private void subscribeOnDigitalZoomSlider()
        {
            _digitalZoom.ZoomChangeRequested += digitalZoomSlider_ZoomChangeRequested;
            _digitalZoom.DefaultZoomRequested += digitalZoomSlider_DefaultZoomRequested;
            _digitalZoom.FitRequested += digitalZoomSlider_FitRequested;
        }

        /// <summary>
        /// Отписаться от событий цифрового масштаба.
        /// </summary>
        private void unsubscribeFromDigitalZoomSlider()
        {
            if (_digitalZoom == null) return;

            _digitalZoom.ZoomChangeRequested -= digitalZoomSlider_ZoomChangeRequested;
            _digitalZoom.DefaultZoomRequested -= digitalZoomSlider_DefaultZoomRequested;
            _digitalZoom.FitRequested -= digitalZoomSlider_FitRequested;
        }
        #endregion Private methods
    }
}
