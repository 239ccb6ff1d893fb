using System;
using System.Diagnostics;
using garvito.ngp.BusinessLayer;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Utility
{
    /// <summary>
    /// Декоратор для файла.
    /// </summary>
    public class RemoteFileDecorator
    {
        private readonly Stopwatch _stopwatch;
        private readonly int _timeout;

        /// <summary>
        /// Файл
        /// </summary>
        public RemoteFile File { get; private set; }

        /// <summary>
        /// Текущее время жизни файла
        /// </summary>
        public TimeSpan CurrentTime
        {
            get { return _stopwatch.Elapsed; }
        }

        /// <summary>
        /// Количество попыток удаления файла
        /// </summary>
        public int Attempt { get; private set; }

        /// <summary>
        /// Файл удален
        /// </summary>
        public bool IsDeleted { get; private set; }

        /// <summary>
        /// Работает ли таймаут
        /// </summary>
        public bool IsValid
        {
            // The file counts as valid until the elapsed time exceeds the timeout. For example,
            // with a 120000 ms timeout it is still valid at exactly 120000 ms.
            get { return (_stopwatch.ElapsedMilliseconds <= _timeout); }
        }

        /// <summary>
        /// Инициализация класса
        /// </summary>
        /// <param name="file">Файл</param>
        /// <param name="timeout">Таймаут работы жизни файла</param>
        public RemoteFileDecorator(RemoteFile file, int timeout)
        {
            Guard.ArgumentNotNull(file, "file");
            // The timeout must be positive; zero is rejected.
            Guard.ArgumentInRangeExclusive(timeout, "timeout", 0, int.MaxValue);

            _timeout = timeout;
            File = file;
            // The timeout countdown starts at construction, not at the first deletion attempt.
            _stopwatch = Stopwatch.StartNew();
            IsDeleted = false;
        }

        /// <summary>
        /// Сравнение
        /// </summary>
        public override bool Equals(object obj)
        {
            var file = obj as RemoteFileDecorator;
            // Two decorators are equal when they wrap the same file instance, which keeps queue
            // entries unique per file.
            return (file != null) ? ReferenceEquals(file.File, File) : base.Equals(obj);
        }

        /// <summary>
        /// Получение хэш-кода
        /// </summary>
        public override int GetHashCode()
        {
            return File == null ? 0 : File.GetHashCode();
        }

        /// <summary>
        /// Удаление файла
        /// </summary>
        /// <exception cref="ArgumentNullException"/>
        public bool Delete()
        {
            Guard.ArgumentNotNull(File, "File");
            Guard.ArgumentNotNull(File.Parent, "File.Parent");
            Guard.ArgumentNotNull(File.Parent.Files, "File.Parent.Files");

            // Once a file is deleted or its timeout has passed, no further attempt is made and the
            // attempt count stops rising.
            if (IsDeleted || !IsValid) return false;
            Attempt++;
            // Deletion means removing the file from its parent folder's file collection; the
            // result of Remove decides success.
            IsDeleted = File.Parent.Files.Remove(File);
            return IsDeleted;
        }

        /// <summary>
        /// Получение строки текста
        /// </summary>
        public override string ToString()
        {
            if (File == null) return string.Empty;
            return File.Name;
        }
    }
}
