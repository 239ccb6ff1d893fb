using System;
using System.Diagnostics.CodeAnalysis;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Thumbnail;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controls.AlertSelector;

namespace DRAREREX.System.Video.Controls.AlertSelector
{
    /// <summary>
    /// Аларм.
    /// </summary>
    [SuppressMessage("SonarLint run by vs", "S2292:Trivial properties should be auto-implemented", Justification = "<Pendingl>")]
    [Serializable]
    public sealed class AlertInfo : IAlertInfo
    {
        /// <inheritdoc />
        public IComponentIdentity CameraIdentity => Camera.Identity;

        public string CameraName => CameraIdentity.Name;

        public bool Checked { get; set; }

        public bool? Favorite { get; set; }

        /// <summary>
        /// Идентификатор вьюпорта, в котором следует воспроизводить аларм.
        /// -1, если вьюпорт не задан.
        /// </summary>
        public int ViewportId { get; set; }

        /// <inheritdoc />
        public int NgpViewportId { get; set; }

        /// <summary>
        /// Название камеры, породившей алармсвязанное с ней событие.
        /// </summary>
        public string Caption => ServiceLocator.GetInstance<IBusinessLayerProvider>().MainConfigurationManager.UIOptions.ShowCameraId
            ? Camera.DisplayIdWithName
            : Camera.DisplayName;

        /// <summary>
        /// Данные алармов
        /// </summary>
        public IVideoData Data { get; set; }

        /// <inheritdoc />
        public ICameraAdapter Camera { get; set; }

        /// <summary>
        /// Идентификатор аларма.
        /// </summary>
        public Guid AlertId { get; }

        /// <summary>
        /// Дата возникновения аларма.
        /// </summary>
        public DateTime AlertDateTime { get; }

        /// <summary>
        /// Приоритет аларма.
        /// </summary>
        public EAlertPriority Priority { get; }

        /// <summary>
        /// Дополнительные признаки состояния события, представленного алармом.
        /// </summary>
        public AlertState State { get; private set; }

        /// <inheritdoc />
        public AlertState.Types.ESeverity Severity => State.Severity;

        /// <summary>
        /// Описание аларма.
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// Владелиц ивента
        /// </summary>
        public string Owner { get; }

        /// <summary>
        /// Тип детектора для прокрутки.
        /// </summary>
        public DetectorType DetectorType { get; }

        /// <summary>
        /// Детальная инфомация о событии детектора
        /// </summary>
        public DetectorEventArgs DetectorEvent { get; }

        /// <summary>
        /// Слепки до и после ивента
        /// </summary>
        public IArchiveDataSource[] Archives { get; }

        /// <summary>
        /// Слепок на котором происходит запись. 
        /// Может быть равно <see cref="Archives"/>[0] или <see cref="Archives"/>[1].
        /// </summary>
        public string WritingArchive { get; }

        /// <summary>
        /// Конструктор аларма.
        /// </summary>
        /// <param name="alertId">Идентификатор аларма.</param>
        /// <param name="cameraAdapter">Камера, породившая алармсвязанное с ней событие.</param>
        /// <param name="archives">Архивы для инстантплеера</param>
        /// <param name="writingArchive">Текущий последний архив на момент формирования аларма. </param>
        /// <param name="alertDateTime">Дата возникновения аларма.</param>
        /// <param name="priority">Приоритет аларма.</param>
        /// <param name="alertState">Доп информация о состоянии аларма.</param>
        /// <param name="detectorType">Тип детектора для прокрутки.</param>
        /// <param name="detectorEvent">Детальная информация о детекторе</param>
        /// <param name="owner">Владелиц ивента</param>
        /// <param name="alertDescription">Описание аларма.</param>
        public AlertInfo(
            Guid alertId,
            ICameraAdapter cameraAdapter,
            IArchiveDataSource[] archives,
            string writingArchive,
            DateTime alertDateTime,
            EAlertPriority priority,
            AlertState alertState,
            DetectorType detectorType,
            DetectorEventArgs detectorEvent,
            string owner,
            string alertDescription)
        {
            // Description, camera and archives are rejected when null; writing archive, owner,
            // detector event and state are stored as given, so later reads of State or Severity
            // assume the caller passed a state.
            Description = Guard.ArgumentNotNull(alertDescription, nameof(alertDescription));
            Camera = Guard.ArgumentNotNull(cameraAdapter, nameof(cameraAdapter));
            WritingArchive = writingArchive;
            Archives = Guard.ArgumentNotNull(archives, nameof(archives));
            AlertId = alertId;
            AlertDateTime = alertDateTime;
            Priority = priority;
            State = alertState;
            DetectorType = detectorType;
            DetectorEvent = detectorEvent;
            Owner = owner;

            ViewportId = -1;
            // Both viewport ids start at -1, meaning no viewport is assigned yet; callers set them
            // once the alert is placed for playback.
            NgpViewportId = -1;
        }

        /// <inheritdoc />
        public int CompareTo(IAlertInfo other)
        {
            // Any alert sorts after null, so a null in a sorted list always comes first.
            if (other is null)
            {
                return 1;
            }

            // Ordering is priority first, then time, then id, so two alerts with the same priority
            // and time still get a stable, total order and never compare equal unless their ids
            // match.
            var priorityComparison = Priority
                .CompareTo(other.Priority);
            if (priorityComparison != 0)
            {
                return priorityComparison;
            }

            // Within one priority, the earlier alert sorts first; with equal times the id breaks
            // the tie.
            var dateTimeComparison = AlertDateTime
                .CompareTo(other.AlertDateTime);
            return dateTimeComparison != 0
                ? dateTimeComparison
                : AlertId.CompareTo(other.AlertId);
        }

        /// <summary>
        /// Caption is read here, so formatting an alert resolves the service locator and reads the
        /// camera names.
        /// </summary>
        public override string ToString() =>
            $"[{nameof(AlertInfo)}]: {nameof(AlertId)} - {AlertId}, {nameof(ViewportId)} - {ViewportId}, {nameof(Caption)} - {Caption}, {nameof(AlertDateTime)} - {AlertDateTime}, {nameof(Priority)} - {Priority}, {nameof(State)} - {State}, {nameof(DetectorType)} - {DetectorType}, {nameof(Owner)} - {Owner}, {nameof(Description)} - {Description}, {nameof(WritingArchive)} - {WritingArchive}";

        /// <inheritdoc />
        public bool Equals(IAlertInfo other) => !(other is null) &&
                                                other.AlertId == AlertId &&
                                                other.State.State == State.State;

        /// <inheritdoc />
        public override bool Equals(object obj) => Equals(obj as IAlertInfo);

        /// <inheritdoc />
        public override int GetHashCode() => HashCodeUtility.Hash(23, AlertId);
    }
}
