namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
    using global::System.Collections.Generic;
    using BusinessLayer.Contracts;
    using BusinessLayer.Contracts.LogicalObjects;
    using Framework.UI.LocalizableResources;
    using Framework.Utility.DependencyInjector;
    using garvito.ngp.BusinessLayer;
    using DRAREREX.BusinessLayer.Contracts.Domain.Component;

    /// <summary>
    /// Фильтр для сообщений о реле, добавленных в камеру
    /// </summary>
    public class RelayCameraSystemJournalFilter : CameraSystemJournalFilter
    {
        // Реле
        private readonly IRelay _relay;
        /// <summary>
        /// The naming service is resolved once per filter instance, when it is constructed.
        /// </summary>
        private readonly IObjectNamingService _objectNamingService;

        /// <summary>
        /// Initialize a new instance of class <see cref="RelayCameraSystemJournalFilter"/>.
        /// It is used to filter relay messages from relativity (settings) of camera
        /// </summary>
        /// <param name="camera">Camera settingsPane</param>
        /// <param name="relay">Relay settingsPane</param>
        /// <param name="eventType">Тип события в Системном журнале - Relay Activated/Deactivated</param>
        public RelayCameraSystemJournalFilter(ICameraAdapter camera, IRelay relay, SystemEventType eventType)
            : base(camera, eventType)
        {
            _relay = relay;
            _objectNamingService = ServiceLocator.GetInstance<IObjectNamingService>();
        }

        
        #region Метод, создающий имя в соответствии с типом события
        /// <summary>
        /// Создать имя фильтра относительно данной камеры и реле
        /// </summary>
        protected override string FillEventName()
        {
            // Without a relay the filter gets an empty name, which matches only an empty search
            // word, and event types other than relay activated or deactivated are named the same
            // way.
            if (_relay == null)
            {
                return string.Empty;
            }
            switch (EventType)
            {
                case SystemEventType.RelayActivated:
                    // The relay display name is the first format argument and the camera id with
                    // name is the second.
                    return StringResources.FilterName_CameraRelayActivatedFormat(_objectNamingService.GetDisplayName(_relay), CameraAdapter.DisplayIdWithName);
                case SystemEventType.RelayDeactivated:
                    return StringResources.FilterName_CameraRelayDeactivatedFormat(_objectNamingService.GetDisplayName(_relay), CameraAdapter.DisplayIdWithName);
                default:
                    return string.Empty;
            }
        }
        #endregion


        // Проверить сообщение: является ли сообщение
        // сообщением о реле, добавленном в описание камеры
        public override bool IsMessageValid(ISystemMessage message)
        {
            // The message is checked against the camera's own equipment, so a null adapter or
            // camera rejects every message instead of throwing.
            return CameraAdapter != null && CameraAdapter.Camera != null && IsRelayMessageValid(message, CameraAdapter.Camera.Equipment);
        }
    }
}
