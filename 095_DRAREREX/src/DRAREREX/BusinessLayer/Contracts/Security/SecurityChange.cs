namespace DRAREREX.BusinessLayer.Contracts.Security
{
    /// <summary>
    /// Tells whether a security change was made by this client or came from elsewhere.
    /// </summary>
    public enum SecurityChange
    {
        /// <summary>
        /// Изменение пришло от другого клиента, или на снова вошедшем клиенте, если сессию пользователя подхватили
        /// </summary>
        External,

        /// <summary>
        /// Изменение пришло от того же клиента
        /// </summary>
        ByMySelf
    }
}
