using System;
using System.IO;
using DRAREREX.BusinessLayer.Contracts.Map;

namespace DRAREREX.System.Map.Contracts
{
    /// <summary>
    /// Контейнер для данных для объекта <see cref="EventArgs"/>
    /// </summary>
    public class MapImageLoadCompletedEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Stores each value as given, with no checks. The stream is kept by reference, so the
        /// event shares it with whoever passed it in.
        /// </summary>
        public MapImageLoadCompletedEventArgs(
            bool cancelled,
            Exception error,
            IMap map,
            string fileName,
            Stream imageStream)
        {
            Cancelled = cancelled;
            Error = error;
            // Per the property docs, error is null on success and imageStream is null when no
            // image was obtained. No check here ties cancelled, error and imageStream together, so
            // read each one on its own.
            Map = map;
            FileName = fileName;
            ImageStream = imageStream;
        }

        #endregion
        #region Properties
        
        /// <summary>
        /// Значение <see langword="true"/> если была произведена отмена процесса получения картинки.
        /// </summary>
        public bool Cancelled { get; private set; }
        
        /// <summary>
        /// Полученная в результате ошибка или если ошибки не было, то null.
        /// </summary>
        public Exception Error { get; private set; }

        /// <summary>
        /// Карта, для которой была выполнена попытка получить изображение.
        /// </summary>
        public IMap Map { get; private set; }
        
        /// <summary>
        /// Файл, из которого получено изображение.
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// Если картинка получена, то хранит поток изображения карты, в противном случае хранит null.
        /// </summary>
        public Stream ImageStream { get; private set; }
        
        #endregion
    }
}
