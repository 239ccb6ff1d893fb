using System;
using System.Drawing;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Contract
{
    /// <summary>
    /// One recognized plate with its confidence, speed and detector, plus up to two frames. Each
    /// frame can be held as bytes, as an Image, as base64 text or as a file path, and these are
    /// separate properties with no sync between them.
    /// </summary>
    public class RecognizedGrid
    {
        /// <summary>
        /// Holds the already converted local time. The setter converts and the getter returns this
        /// field unchanged, so the two never hold the same value.
        /// </summary>
        private DateTime _localDateTime;

        /// <summary>
        /// Идентификатор сетки
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Идентификатор второго кадра 
        /// </summary>
        public Guid FrameSecondaryId { get; set; }

        /// <summary>
        /// Идентификатор строки
        /// </summary>
        public Guid NumberId { get; set; }

        /// <summary>
        /// Номер гос регистрации
        /// </summary>
        public string Number { get; set; }

        /// <summary>
        /// Уверенность в процентах
        /// </summary>
        public int Validity { get; set; }

        /// <summary>
        /// Дата
        /// </summary>
        public DateTime Date 
        {
            // Returns local time, so reading Date and assigning it back converts it a second time
            // and shifts it again by the local offset.
            get
            {
                return _localDateTime;
            }
            // The value must be UTC or Unspecified. A DateTime of Kind Local makes
            // ConvertTimeFromUtc throw an ArgumentException.
            set
            {
                // Example: with a local zone of UTC+3, assigning 10:00 UTC stores 13:00.
                // Daylight-saving rules of the local zone apply to each date.
                _localDateTime = TimeZoneInfo.ConvertTimeFromUtc(value, TimeZoneInfo.Local);
            }
        }

        /// <summary>
        /// Имя детектора
        /// </summary>
        public string DetectorName { get; set; }

        /// <summary>
        /// Идентификатор детектора
        /// </summary>
        public Guid DetectorId { get; set; }

        /// <summary>
        /// Идентификатор кадра
        /// </summary>
        public Guid FrameId { get; set; }

        /// <summary>
        /// Идентификатор канала(пока выдается 0)
        /// </summary>
        public int CameraId { get; set; }

        /// <summary>
        /// Состояние контрольной суммы(пока всегда null)
        /// </summary>
        public bool? ControlSumm { get; set; }

        /// <summary>
        /// Скорость автомобиля
        /// </summary>
        public int? Speed { get; set; }

        /// <summary>
        /// Фотография кадра в байтах
        /// </summary>
        public byte[] PhotoByte { get; set; }

        /// <summary>
        /// Фотография кадра второй
        /// </summary>
        public byte[] PhotoByteFrameSecondary { get; set; }

        /// <summary>
        /// Фотография кадра в виде Image
        /// </summary>
        public Image PhotoImage { get; set; }

        /// <summary>
        /// Фотография кадра в виде Image второго кадра
        /// </summary>
        public Image PhotoImageFrameSecondary { get; set; }

        /// <summary>
        /// Фото кадра закодированное в base64
        /// </summary>
        public string PhotoBase64 { get; set; }

        /// <summary>
        /// Фото кадра закодированное в base64(2ой кадр)
        /// </summary>
        public string PhotoBase64FrameSecondary { get; set; }

        /// <summary>
        /// Путь сохранения фотографии 
        /// </summary>
        /// <remarks>Обход фотографии черещ файловую систему</remarks>
        public string PhotoPath { get; set; }

        /// <summary>
        /// Путь сохранения фотографии(2ой кадр) 
        /// </summary>
        /// <remarks>Обход фотографии черещ файловую систему</remarks>
        public string PhotoPathFrameSecondary { get; set; }
    }
}
