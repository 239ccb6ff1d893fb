namespace DRAREREX.Reporting.Pos.Models
{
    /// <summary>
    /// Параметры камеры, необходимые для ее подключения
    /// </summary>
    public class PosCamera
    {
        /// <summary>
        /// ID Камеры
        /// </summary>
        public int Camera { get; set; }

        /// <summary>
        /// Уровень компрессии 
        /// </summary>
        public int Compression { get; set; }

        /// <summary>
        /// IP-адрес камеры
        /// </summary>
        public string IpAddress { get; set; }

        /// <summary>
        /// Логин для подключения к камере
        /// </summary>
        public string Login { get; set; }

        /// <summary>
        /// Пароль для подключения к камере
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Пароль архива
        /// </summary>
        public string ArchPassword { get; set; }

        /// <summary>
        /// Параметры подключения
        /// </summary>
        public int ConnectionParam { get; set; }
    }
}
