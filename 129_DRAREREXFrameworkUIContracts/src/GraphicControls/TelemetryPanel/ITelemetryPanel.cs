using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;

using System;
using System.Collections.Generic;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.TelemetryPanel
{
    /// <summary>
    /// PTZ telemetry panel covering the joystick, levers, presets and tours. Presets are identified
    /// by number and tours by name. A presenter initialises the presets with InitPresetView, or
    /// first with InitPresetViewToWaitingState while the data loads. It limits the allowed preset
    /// numbers with SetMaxAllowedPresetNumber and sets which controls are available from the
    /// camera's capabilities with SetControlsAvailability. The TourAdded payload pairs the tour
    /// name with rows of string arrays, each holding a preset number and a dwell time. Note that
    /// the summaries of TourRemoved and TourRecalled are swapped, so go by the event names.
    /// SelectAndRecallPreset returns the recall result, while SelectPreset only selects. The
    /// selectedPresetNumber passed to InitPresetView may be null, meaning no preset is selected.
    /// </summary>
    public interface ITelemetryPanel : IWidget
    {
        /// <summary>
        /// Величина шага джойстика в дискретном режиме
        /// </summary>
        int DiscreteJoystickStep { get; }
        /// <summary>
        /// Признак того, что пользователь выбрал непрерывный режим управления
        /// </summary>
        bool IsContinuousMode { get; }
        /// <summary>
        /// Отображается ли заглушка ожидания отклика от сервера.
        /// </summary>
        bool IsWaitingLogoVisible { get; set; }

        /// <summary>
        /// Текущий выбранный пользователем пресет
        /// </summary>
        TelemetryPreset SelectedPreset { get; }

        /// <summary>
        /// Состояние обхода
        /// </summary>
        bool IsPatrolActive { get; set; }

        /// <summary>
        /// Изменение состояния обхода
        /// </summary>
        event DataEventHandler<bool> PatrolStateChangeRequested;

        /// <summary>
        /// Событие изменения режима
        /// </summary>
        event EventHandler ContinuesModeSelectionChanged;

        #region Пресеты

        /// <summary>
        /// Событие вызова пресета по номеру
        /// </summary>
        event DataEventHandler<int> PresetRecalled;
        /// <summary>
        /// Событие удаления пресета по номеру
        /// </summary>
        event DataEventHandler<int> PresetRemoved;
        /// <summary>
        /// Событие изменения имени пресета по номеру
        /// </summary>
        event DataEventHandler<TelemetryPreset> PresetEdited;
        /// <summary>
        /// Событие добавления нового пресета
        /// </summary>
        event DataEventHandler<TelemetryPreset> PresetAdded;
        #endregion

        #region Обходы

        /// <summary>
        /// Событие вызова обхода по имени
        /// </summary>
        event DataEventHandler<string> TourRemoved;
        /// <summary>
        /// Событие удаления обхода
        /// </summary>
        event DataEventHandler<string> TourRecalled;
        /// <summary>
        /// Событие добавления обхода (Key - Имя обхода, Value - пара list: (номер пресета, время остановки на пресете))
        /// </summary>
        event DataEventHandler<Pair<string, IList<string[]>>> TourAdded;
        #endregion

        #region Телефункции

        /// <summary>
        /// Установить позицию рычага фокуса
        /// </summary>
        void SetFocusLeverPosition(double leverPosition);

        /// <summary>
        /// Установить позицию рычага диафрагмы
        /// </summary>
        void SetIrisLeverPosition(double leverPosition);

        /// <summary>
        /// Установить позицию рычага зума
        /// </summary>
        void SetZoomLeverPosition(double leverPosition);

        /// <summary>
        /// Установить позицию джойстика
        /// </summary>
        void SetJoystickPosition(PointF position);

        /// <summary>
        /// Событие изменения положения рычага фокуса
        /// </summary>
        event DataEventHandler<double> FocusLeverPositionChanged;

        /// <summary>
        /// Событие нажатия авто фокуса
        /// </summary>
        event EventHandler AutoFocusPressed;

        /// <summary>
        /// Событие разблокировки кнопок PTZ
        /// </summary>
        event EventHandler UnlockPressed;

        /// <summary>
        /// Событие изменения положения рычага диафрагмы
        /// </summary>
        event DataEventHandler<double> IrisLeverPositionChanged;

        /// <summary>
        /// Событие изменения положения рычага зума
        /// </summary>
        event DataEventHandler<double> ZoomLeverPositionChanged;

        /// <summary>
        /// Событие изменения положения джойстика
        /// </summary>
        event DataEventHandler<PointF> JoystickPositionChanged;

        #endregion Телефункции

        /// <summary>
        /// Инициализирует вид присетов
        /// </summary>
        /// <param name="presetCollection">Список присетов</param>
        /// <param name="selectedPresetNumber">Выбранный номер присета пользователем</param>
        void InitPresetView(IEnumerable<TelemetryPreset> presetCollection, int? selectedPresetNumber);
        
        /// <summary>
        /// Инициализирует вид обходов
        /// </summary>
        /// <param name="tours">Список обходов</param>
        void InitToursView(IEnumerable<string> tours);

        /// <summary>
        /// Инициализирует вид присетов в состояние ожидания 
        /// </summary>
        void InitPresetViewToWaitingState();

        /// <summary>
        /// Выбрать присет
        /// </summary>
        /// <param name="presetNumber">Номер присета</param>
        void SelectPreset(int presetNumber);

        /// <summary>
        /// Выбрать и вернуть состояние вызова присета. 
        /// </summary>
        /// <param name="presetNumber">Номер присета</param>
        /// <returns>состояние присета</returns>
        bool SelectAndRecallPreset(int presetNumber);

        /// <summary>
        /// Выставляет доступность контролов в соответствии с возможностями камеры
        /// </summary>
        /// <param name="availableMode">Доступные режимы управления телефункциями с камеры</param>
        void SetControlsAvailability(AvailableTelemetryMode availableMode, bool isContinuesModeSelected);

        /// <summary>
        /// Устанавливает максимально возможный номер присета, выше которого невозможно сделать сохранение/запрос/удаление присетов
        /// </summary>
        /// <param name="maxAllowedPresetNumber">Максимальный возможный/допустимый номер присета</param>
        void SetMaxAllowedPresetNumber(int maxAllowedPresetNumber);

        /// <summary>
        /// Доступна ли вкладка присетов
        /// </summary>
        bool PresetPanelEnabled { get; set; }

        /// <summary>
        /// Доступна ли кнопка обходов 
        /// </summary>
        bool PatrolButtonEnabled { get; set; }

        /// <summary>
        /// Отобразить информацию о блокировании управления PTZ
        /// </summary>
        /// <param name="enable">включить\выключить</param>
        /// <param name="text">текст информации</param>
        void ShowBlockingInfo(bool enable, string text);
    }
}
