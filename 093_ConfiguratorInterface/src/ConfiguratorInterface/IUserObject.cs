using System;
using System.Windows.Forms;
using System.IO;

namespace ConfiguratorInterface
{
	/// <summary>
	/// IUserObject реализуется внешней формой
	/// </summary>
	public interface IUserObject : IDisposable {
		///<summary>Инициализация с параметрами и 
		///конфигурацией каждого пользователя, для админа вызывается с empty_string</summary>
		void Init(ILayout layout, Stream layoutConfig, Stream userConfig);
        ///<summary>вызывается вместо Init для админа, при создании объекта</summary>
		void InitAdmin(ILayout layout, Stream layoutConfig);
		/// <summary>
		/// Отобразить форму с заголовком по имени объекта,
		/// <c>parent</c> - необходимо использовать при отображении
		/// </summary>
		void ShowForm(Form parent);
		/// <summary>Спрятать форму</summary>
		void HideForm();
		/// <summary>Сохранение необходимая конфигурация пользователя, для 
		/// реализующей это функцию необходимо сохранить заголовок формы</summary>
		void SaveUserConfiguration(Stream userConfig);
        /// <summary>
        /// Сохранение конфигурации для системного администратора
        /// </summary>
        void SaveLayoutConfiguration(Stream layoutConfig);
	}
}
