using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.System.Video.OpenGL.Archive
{
    /// <summary>
    /// Команда на асинхронную загрузку изображения по запрошенному пути и времени
    /// </summary>
    public class LoadImagesCommand : ICommand
    {
        /// <summary>
        /// Заявленное время получения ответа на запрос путь загрузки
        /// </summary>
        public DateTime RequestDateTime { get; private set; }

        /// <summary>
        /// Путь к изображению
        /// </summary>
        public string RequestPath { get; private set; }

        /// <summary>
        /// Загрузка команды завершена
        /// </summary>
        public event KeyValueDataEventHandler<DateTime, Bitmap> Completed;

        /// <summary>
        /// Создает новый экземпляр класса <see cref="LoadImagesCommand"/> с заданными
        /// параметрами
        /// </summary>
        /// <param name="requestDateTime">Заявленное время получения ответа на запрос путь загрузки</param>
        /// <param name="requestPath">Путь к изображению</param>
        public LoadImagesCommand(DateTime requestDateTime, string requestPath)
        {
            RequestDateTime = requestDateTime;
            RequestPath = requestPath;
        }

        /// <summary>
        /// Запускает выполнение команды
        /// </summary>
        /// <returns>Задача асинхронного выполнения</returns>
        public async Task ExecuteAsync(CancellationToken token = default(CancellationToken))
        {
            // Loading runs on a pool thread; the token is checked before and after loading.
            Bitmap bitmap = await Task.Run(() => loadImage(RequestPath), token);
            if (token.IsCancellationRequested)
            {
                if (bitmap != null)
                    bitmap.Dispose();
                token.ThrowIfCancellationRequested();
            }
            onCompleted(bitmap);
        }


        private void onCompleted(Bitmap bitmap)
        {
            ISynchronizeInvoke veryDangerous = DependencyInjector.ServiceLocator.GetInstance<ISynchronizeInvoke>();
            // Completed is raised on the UI thread, because subscribers may touch controls; it
            // fires unless the command was cancelled, whether or not an image was loaded.
            veryDangerous.SyncMarshalToUIThreadIfRequired(() => CallHelper.Call(Completed, this, RequestDateTime, bitmap));
        }


        private static Bitmap loadImage(string path)
        {
            Bitmap result = null;

            try
            {
                // A missing file yields null rather than an exception; zero-length files are
                // skipped too, since Image.FromFile cannot decode them.
                FileInfo fileInfo = File.Exists(path) ? new FileInfo(path) : null;
                // проверка нулевой длины
                if (fileInfo != null && fileInfo.Length > 0)
                {
                    using (Image image = Image.FromFile(path))
                    {
                        // Copying into a new Bitmap lets the loaded Image be disposed right away,
                        // so the file is not kept locked by GDI+ while the caller holds the
                        // result.
                        result = new Bitmap(image);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any load failure is logged and swallowed, so Completed still fires, with a null
                // bitmap.
                Guard.RegisterException(ex, "[LoadImagesCommand] LoadImage : an error occurred in attempt to load image.");
            }

            return result;
        }
    }
}
