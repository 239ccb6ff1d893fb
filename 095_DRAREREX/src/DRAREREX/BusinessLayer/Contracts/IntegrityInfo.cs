namespace DRAREREX.BusinessLayer.Contracts
{
    using DRAREREX.Framework.UI.LocalizableResources;
    using Norvivio.Bl.Domain;

    public class IntegrityInfo
    {
        /// <summary>
        /// Состояние целостности.
        /// </summary>
        public ESystemIntegrityState State { get; }

        /// <summary>
        /// Текст сообщения с контекстной информации о состоянии целостности.
        /// </summary>
        public string Info { get; }

        /// <summary>
        /// Конструктор класса <see cref="IntegrityInfo"/>.
        /// </summary>
        /// <param name="state">Значение состояния целостности.</param>
        /// <param name="info">Контекстная информация о состоянии целостности.</param>
        public IntegrityInfo(ESystemIntegrityState state, string info)
        {
            State = state;
            Info = info;
        }

        /// <summary>
        /// Локализованное значение состояния системы целостности.
        /// </summary>
        /// <returns>Локализованное значение состояния системы целостности.</returns>
        public string LocalizedName()
            => LocalizedName(State);

        /// <summary>
        /// Вернуть локализированное значение состояния целостности.
        /// </summary>
        /// <param name="state">Состояние целостности.</param>
        /// <returns>Локализованное значение состояния системы целостности.</returns>
        public static string LocalizedName(ESystemIntegrityState state)
        {
            // Any state other than trusted or compromised shows as unknown.
            switch (state)
            {
                case ESystemIntegrityState.SiTrusted:
                    return StringResources.SystemIntegrityState_Trusted;
                case ESystemIntegrityState.SiCompromised:
                    return StringResources.SystemIntegrityState_Compromised;
                default:
                    return StringResources.SystemIntegrityState_Unknown;
            }
        }
    }
}
