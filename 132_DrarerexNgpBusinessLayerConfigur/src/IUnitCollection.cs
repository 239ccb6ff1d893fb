namespace Drarerex.Ngp.BusinessLayer.Configuration
{
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Items are keyed by a string name given on Add, not by the unit's own fields.
    /// </summary>
    public interface IUnitCollection<T> : IEnumerable<T> where T : class, IUnit
    {
        /// <summary>
        /// Raised on Add, Remove and Clear so views can refresh.
        /// </summary>
        event CollectionChangeEventHandler CollectionChanged;

        // Количество элементов в коллекции.
        int Count{ get;

        }
        // Определяет наличие объекта с идентификатором name
        // в коллекции.
        bool Contains(string name);

        // Возвращает объект с идентификатором, равным name.
        T Find(string name);
        
        // Добавляет объект в коллекцию.
        void Add(string name, T unit);

        // Удаляет объект с идентификатором, равным name. 
        void Remove(string name);

        // Удаляет все объекты их коллекции.
        void Clear();

		/// <summary>
		/// Возвращает коллекцию фабрик типов, представляемых элементами коллекции.
		/// </summary>
		IEnumerable<IUnitCollectionItemFactory> SupportedTypes { get; }
    }
}
