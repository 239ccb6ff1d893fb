using Norvivio.Bl.Primitive;
using DRAREREX.Framework.Utility;

using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.TagNTrack
{
    /// <summary>
    /// Calibration overlay shown over a device preview. The point events report user edits, and
    /// SetPoints pushes the stored points back in.
    /// </summary>
    public interface ITagNTrackCalibrationView : ITopControlForDevicePreview
    {
        /// <summary>
        /// Пользователь выделил точку
        /// </summary>
        event DataEventHandler<CalibrationPoint> PointSelected; 
        
        /// <summary>
        /// Пользователь создал точку
        /// </summary>
        event DataEventHandler<CalibrationPoint> PointCreated;

        /// <summary>
        /// Пользователь удалил точку
        /// </summary>
        event DataEventHandler<CalibrationPoint> PointRemoved;

        /// <summary>
        /// Пользователь запросил информацию по всем трекам 
        /// </summary>
        event DataEventHandler<Point> TrackPointRequested;

        /// <summary>
        /// Признак, указывающий, что идет процесс редактирования калибровки камеры
        /// </summary>
        bool CalibrationEditing { get; set; }

        /// <summary>
        /// Заполнить данные по точкам
        /// </summary>
        void SetPoints(IEnumerable<CalibrationPoint> points);

        /// <summary>
        /// Сигнализирует о начале загрузки координат ранее сохраненных точек
        /// </summary>
        void PointCoordsLoadStarted();

        /// <summary>
        /// Сигнализирует о завершении загрузки координат ранее сохраненных точек
        /// </summary>
        void PointCoordsLoadCompleted(bool success = true);
    }
}
