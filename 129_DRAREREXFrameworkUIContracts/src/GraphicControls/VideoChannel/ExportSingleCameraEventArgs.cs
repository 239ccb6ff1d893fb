using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    /// <summary>
    /// Обеспечивает хранение аргументов команды экспорта отдельной камеры с архивными видеоданными.
    /// </summary>
    public class ExportSingleCameraEventArgs : EventArgs
    {
        #region properties

        /// <summary>
        /// Получает информацию о камере.
        /// </summary>
        public ICameraAdapter CameraAdapter
        {
            get;
            private set;
        }

        /// <summary>
        /// Получает выбранное время для экспорта.
        /// </summary>
        public DateTime SelectedTime
        {
            get;
            private set;
        }

        /// <summary>
        /// Получает индикатор вывода диалога сохранения параметров экспорта.
        /// </summary>
        public bool IsShowDialog
        {
            get;
            private set;
        }
        /// <summary>
        /// Получает координаты вывода диалога.
        /// </summary>
        public Point MenuLocation
        {
            get;
            private set;
        }

        /// <summary>
        /// Archive sources to export from, as the caller supplied them.
        /// </summary>
        public IEnumerable<IArchiveDataSource> Archives { get; private set; }

        /// <summary>
        /// Microphone of the camera, exported together with its video.
        /// </summary>
        public IMicrophone Microphone { get; private set; }
        #endregion

        #region Construction

        /// <summary>
        /// Инициализирует экземпляр класса ExportSingleCameraEventArgs.
        /// Обеспечивает хранение аргументов команды экспорта отдельной камеры с архивными видеоданными.     
        /// </summary>
        /// <param name="cameraAdapter">Информация о камере.</param>
        /// <param name="archives">Аудиоархив камеры.</param>
        /// <param name="microphone">Микрофон камеры.</param>
        /// <param name="time">Время выборки архивных данных для экспорта.</param>
        /// <param name="show">Индикатор вывода диалога сохранения параметров экспорта.</param>
        /// <param name="location">Координаты вывода диалога.</param>
        public ExportSingleCameraEventArgs(ICameraAdapter cameraAdapter, IEnumerable<IArchiveDataSource> archives, IMicrophone microphone, DateTime time, bool show, Point location)
        {
            // All values are stored as passed, without checks. Archives and Microphone may be
            // whatever the caller supplies, including null.
            CameraAdapter = cameraAdapter;
            Archives = archives;
            Microphone = microphone;
            SelectedTime = time;
            IsShowDialog = show;
            MenuLocation = location;
        }

        #endregion
    }
}
