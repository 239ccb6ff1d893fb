using System.Collections.Generic;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    /// <summary>
    /// Репозиторий - содержит пары Идентификатор и сущность
    /// </summary>
    /// <typeparam name="T">Тип сущности</typeparam>
    public class IdNameRepo<T>
    {
        /// <summary>
        /// Объект _collection по умолчанию не thread-safe
        /// </summary>
        private readonly Dictionary<string, T> _collection;
        /// <summary>
        /// Every member of this repository takes this lock, so one instance can be read and changed
        /// from several threads; the dictionary on its own is not thread-safe.
        /// </summary>
        private readonly object _locker = new object();

        internal IdNameRepo()
        {
            _collection = new Dictionary<string, T>();
        }

        /// <summary>
        /// Получение сущности по идентификатору
        /// </summary>
        /// <param name="id">Идентификатор</param>
        /// <param name="item">Выходная переменная, в которую будет занесен объект из репозитория соответствует 
        /// переданному идентификатору, returns <see langword="null" /> if the key is not found.</param>
        /// <returns>true/false</returns>
        public bool TryGet(string id, out T item)
        {
            lock (_locker)
            {
                // On a missing id this returns false and item gets default(T), which is null for
                // reference types.
                return _collection.TryGetValue(id, out item);
            }
        }

        internal void Add(string id, T newItem)
        {
            lock (_locker)
            {
                // A duplicate id is ignored without error, so the first item added for an id is
                // kept and later ones are dropped.
                if (!_collection.ContainsKey(id))
                {
                    _collection.Add(id, newItem);
                }
            }
        }

        internal bool Remove(string id)
        {
            lock (_locker)
            {
                // Returns false when the id was not present.
                return _collection.Remove(id);
            }
        }

        /// <summary>
        /// Количество объектов в репозитории
        /// </summary>
        public int Count
        {
            // The count is read under the lock, so it is a snapshot and can be stale as soon as it
            // is returned.
            get 
            { 
                lock(_locker)
                {
                    return _collection.Count;
                }
            }
        }
    }

    /// <summary>
    /// Драйвер устройства - объект, содержащий словарь свойств устройства
    /// (может присутствовать в конфигурации DriverManager.xml)
    /// </summary>
    public class IdNameDriver : IdNameRepo<IdNameProperty>
    {
        /// <summary>
        /// The internal constructor means drivers are only built inside this assembly; properties
        /// are then added through the inherited Add.
        /// </summary>
        internal IdNameDriver(string name)
        {
            this.Name = name;
        }

        /// <summary>
        /// Название драйвера (в конфигурации DriverManager.xml аттрибут name)
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Признак наличия generic-свойств
        /// </summary>
        internal bool HasGeneric
        {
            // Only an internal flag on the driver; nothing in the repository itself reads or sets
            // it.
            get;
            set;
        }
    }


    /// <summary>
    /// Свойство устройства - объект, содержащий словарь возможных значений свойства
    /// (может присутствовать в конфигурации DriverManager.xml)
    /// </summary>
    public class IdNameProperty : IdNameRepo<IdNameValue>
    {
        /// <summary>
        /// Id is the full dotted path and Name is its last segment, so two properties can share a
        /// Name but not an Id.
        /// </summary>
        internal IdNameProperty(string id, string name)
        {
            this.Id = id;
            this.Name = name;
        }

        /// <summary>
        /// Идентификатор свойства (например "videoSource.camera1.activeVideoSource")
        /// </summary>
        public string Id { get; private set; }
        
        /// <summary>
        /// Название свойства (например "activeVideoSource")
        /// </summary>
        public string Name { get; private set; }
    }


    /// <summary>
    /// Значение свойства устройства - может присутствовать в конфигурации DriverManager.xml
    /// (например для свойства activeVideoSource может быть значение "videoSource.camera1.analogCamera.activeSource.gccSource1")
    /// </summary>
    public class IdNameValue
    {
        internal IdNameValue(string id, string name)
        {
            this.Id = id;
            this.Name = name;
        }

        /// <summary>
        /// Идентификатор значения (например ".gccSource1", исходя из примера выше)
        /// </summary>
        public string Id { get; private set; }
        
        /// <summary>
        /// Название значения (например "videoSource.camera1.analogCamera.activeSource.gccSource1", исходя из примера выше)
        /// </summary>
        public string Name { get; private set; }
    }
}
