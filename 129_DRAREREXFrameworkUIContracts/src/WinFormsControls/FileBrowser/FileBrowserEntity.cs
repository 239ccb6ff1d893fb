using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser
{
    /// <summary>
    ///   Элемент файлового браузера
    /// </summary>
    public struct FileBrowserEntity
    {
        /// <summary>
        /// A default-constructed entry has a null name and zero size.
        /// </summary>
        private readonly string _name;
        private readonly long _size;
        private readonly FileBrowserEntityType _type;

        /// <summary>
        /// Инициализирует новый объект <see cref="FileBrowserEntity"/>.
        /// </summary>
        public FileBrowserEntity(string name, long size, FileBrowserEntityType type)
        {
            _name = name;
            _size = size;
            _type = type;
        }

        /// <summary>
        ///   Название
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        ///   Тип
        /// </summary>
        public FileBrowserEntityType Type
        {
            get { return _type; }
        }

        /// <summary>
        ///   Размер файла
        /// </summary>
        public long Size
        {
            get { return _size; }
        }

        /// <summary>
        /// Указывает, равен ли текущий объект заданному объекту.
        /// </summary>
        public bool Equals(FileBrowserEntity other)
        {
            // String == compares ordinally and case-sensitively, so names differing only in case
            // are different entries; two null names count as equal.
            return Name == other.Name
                   && Type == other.Type
                   && Size == other.Size;
        }

        /// <summary>
        /// Указывает, равен ли текущий объект заданному объекту.
        /// </summary>
        public override bool Equals(object obj)
        {
            // A null or any other type gives false without throwing.
            return obj is FileBrowserEntity && Equals((FileBrowserEntity)obj);
        }

        /// <summary>
        /// Служит хэш-функцией для этого типа.
        /// </summary>
        public override int GetHashCode()
        {
            // Uses the same three values that Equals compares; change both together so equal
            // entries always hash alike.
            return HashCodeUtility.SEED.Hash(Name).Hash(Type).Hash(Size);
        }
    }
}
