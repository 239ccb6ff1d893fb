using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.Utility
{
	/// <summary>
	/// A session logon options.
	/// </summary>
	public sealed class AutologonOptions
	{
        /// <summary>
        /// Shares the storage instance from the service locator. Edits made here change the same
        /// properties that ConfigurationStorage.Save writes.
        /// </summary>
        private readonly ConfigurationStorage _configurationStorage;

		public AutologonOptions()
		{
            _configurationStorage = ServiceLocator.GetInstance<ConfigurationStorage>();
		}

		/// <summary>
		/// Хост для отслеживания операций.
		/// </summary>
		public string HostName { get { return _configurationStorage.AutoLogonHost; } set { _configurationStorage.AutoLogonHost = value; } }

		/// <summary>
		/// Использовать автоматический вход в операционную оболочку. 
		/// </summary>
		public bool Autologon { get { return _configurationStorage.AutoLogonFlag; } set { _configurationStorage.AutoLogonFlag = value; } }

		/// <summary>
		/// Имя пользователя, с которым пройдёт вход операционную оболочку при старте приложения.
		/// </summary>
		public string Login { get { return _configurationStorage.AutoLogonLogin; } set { _configurationStorage.AutoLogonLogin = value; } }

		/// <summary>
		/// Пароль пользователя, с которым пройдёт вход операционную оболочку при старте приложения.
		/// </summary>
		public string Password { get { return _configurationStorage.AutoLogonPassword; } set { _configurationStorage.AutoLogonPassword = value; } }
		
		/// <summary>
		/// Сохранить настройки автоматического входа.
		/// </summary>
		public void Save()
		{
            // Saves every user setting held in the storage, not only the autologon ones.
            _configurationStorage.Save();
		}

		/// <summary>
		/// Отменить сделанные в данном представлении изменения.
		/// </summary>
		public void CancelChanges()
		{
            // Reloads all user properties from the in-memory section. This discards every unsaved
            // change, including non-autologon ones.
            _configurationStorage.RefreshUserSettings();
		}
	}
}
