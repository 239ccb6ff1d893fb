using System;
using System.IO;
using garvito.ngp.BusinessLayer;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.BusinessLayer.Utility
{
    /// <summary>
    /// Шаблон удалённого файла
    /// </summary>
    public class RemoteFileTemplate : RemoteFile
    {
        /// <summary>
        /// Инициализация класса
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        /// <param name="parentFolder">Родительская папка</param>
        public RemoteFileTemplate(string fileName, RemoteFolder parentFolder)
        {
            Name = Guard.ArgumentNotNullOrEmpty(fileName, "fileName");
            Parent = Guard.ArgumentNotNull(parentFolder, "parentFolder");
            // The path is built from the parent folder's path plus the file name.
            Path = System.IO.Path.Combine(Parent.Path, fileName);
            Permissions = FSPermissions.Read | FSPermissions.Write;
        }

        #region Implementation of RemoteFileSystemObject

        /// <summary>
        /// Имя файла или папки
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Путь
        /// </summary>
        public string Path { get; private set; }
        /// <summary>
        /// Родительская папка
        /// </summary>
        public RemoteFolder Parent { get; private set; }

        /// <summary>
        /// Доступ
        /// </summary>
        public FSPermissions Permissions { get; private set; }

        #endregion

        #region Implementation of RemoteFile

        /// <summary>
        /// Контент
        /// </summary>
        /// <exception cref="NotSupportedException"></exception>
        public byte[] Content
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <exception cref="NotSupportedException"><see cref="NotSupportedException"/></exception>
        public byte[] this[int offset, int size]
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Размер
        /// </summary>
        /// <exception cref="NotSupportedException"><see cref="NotSupportedException"/></exception>
        public long Size
        {
            // Size reads as 0 because the template has no content; setting it is not supported.
            get { return 0; }
            set { throw new NotSupportedException(); }
        }

        #endregion

        /// <summary>
        /// Права доступа на работу с файлом
        /// </summary>
        public FSPermissions UseMode { get; set; }

        /// <summary>
        /// Получить или создать файл
        /// </summary>
        public RemoteFile GetOrCreateActualFile()
        {
            // Without write permission on the parent folder, null is returned and nothing is
            // looked up or created.
            if (!Parent.GetPermissions().IsWritable())
            {
                Log.Warn("[RemoteFileTemplate]: GetOrCreateActualFile - Try to create file <{0}> without permissions for write to folder <{1}>", Name, Parent.Path);
                return null;
            }

            // Попытка получить файл.
            var file = Parent.GetFileBy(Name);
            // An existing file with the same name is returned instead of creating a new one.
            if (file != null) return file;

            try
            {
                return Parent.Files.Create(Name);
            }
            catch (Exception exception)
            {
                // A failure to create the file is logged and turned into null, the same as the
                // missing-permission case.
                Guard.RegisterException(exception, "[RemoteFileTemplate]: Cannot create actual file.");
                return null;
            }
        }
    }
}
