namespace DRAREREX.Intellect.TrafficDetectorDataSource.Contract
{
    using System;
    using System.Linq.Expressions;

    /// <summary>
    /// A flat record for one pass of a vehicle over a lane. Every measurement except Time is
    /// nullable, so a missing value stays null and is never read as zero. Speed_control is a single
    /// char, not a number.
    /// </summary>
    public class ProtocolTableData
    {
        /// <summary>
        /// Идентификатор объекта распознавания
        /// </summary>
        public string DT_Id { get; set; }

        /// <summary>
        /// Идентификатор полосы
        /// </summary>
        public int Lane_Id { get; set; }

        /// <summary>
        /// Класс ТС
        /// </summary>
        public int? Class { get; set; }

        /// <summary>
        /// Скорость
        /// </summary>
        public int? Velocity { get; set; }

        /// <summary>
        /// Длина
        /// </summary>
        public int? Length { get; set; }

        /// <summary>
        /// Интервал
        /// </summary>
        public int? HeadWay { get; set; }

        /// <summary>
        /// Занятость
        /// </summary>
        public int? Occupancy { get; set; }

        /// <summary>
        /// Время
        /// </summary>
        public DateTime Time { get; set; }

        /// <summary>
        /// Флаг превышения скорости
        /// </summary>
        public int? Velocity_limit_exceed { get; set; }

        /// <summary>
        /// Флаг ДТ на встречной полосе
        /// </summary>
        public int? Wrong_Direction { get; set; }

        /// <summary>
        /// Коэффициент множительности запрещенной скорости на данном участке дороги
        /// </summary>
        public char Speed_control { get; set; }
    }
}
