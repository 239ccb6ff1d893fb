namespace Drarerex.Ngp.BusinessLayer.Configuration
{
	using System;

    /// <summary>
    /// Интерфейс объектов, содержимое которых можно сохранять и загружать в различных источниках данных.
    /// </summary>
    public interface IPersistent
    {
        /// <summary>
        /// Сохранить данные в источнике данных.
        /// </summary>
        void Save();

        /// <summary>
        /// Загрузить данные из источника данных.
        /// </summary>
        void Load();

		/// <summary>
		/// Определяет, что состояние объекта изменилась с момента последнего сохранения.
		/// </summary>
		bool IsModified { get; }

		/// <summary>
		/// Происходит после изменения состояния, возвращаемого <see cref="IPersistent.IsModified"/>.
		/// </summary>
		event EventHandler IsModifiedChanged;
    }
}
