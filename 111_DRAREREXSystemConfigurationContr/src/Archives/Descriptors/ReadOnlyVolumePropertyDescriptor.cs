using System;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    /// <summary>Класс представляет дескриптор свойств для тома файла.</summary>
    public class ReadOnlyVolumePropertyDescriptor : ValuePropertyDescriptor
    {
        /// <summary>Создает экземпляр параметров свойства для тома</summary>
        /// <param name="name">текстовое наименование свойства</param>
        /// <param name="file">файл тома</param>
        /// <param name="attributes">коллекция дополнительных атрибутов</param>
        public ReadOnlyVolumePropertyDescriptor(string name, RemoteFile file, Attribute[] attributes) : base(name, file.Path, attributes)
        {
            // The file is kept alongside the value, which holds only its path, so callers can
            // reach the whole volume file from the property grid.
            File = file;
        }

        /// <summary>Получает файл тома</summary>
        public RemoteFile File { get; private set; }
    }
}
