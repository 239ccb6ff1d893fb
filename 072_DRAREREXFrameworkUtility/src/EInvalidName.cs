namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Обработка ошибок неправильного имени
    /// </summary>
    public class EInvalidName : System.ApplicationException
    {
        /// <summary>
        /// Carries only the message; no inner exception is kept.
        /// </summary>
        public EInvalidName(string message) : base(message)
        {
        }
    }
}
