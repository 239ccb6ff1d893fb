using DRAREREX.Framework.Utility;
using System;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Параметр критерия, описывающий временной интервал, накладываемый на критерий на всё дерево критериев включая подчиненные, а также для всех сенсоров
    /// </summary>
    [Serializable]
    public class TimeFilterParameter : SerializableParameter
    {
        /// <summary>
        /// Данные за весь архив
        /// </summary>
        [Serialize("AllArchive")]
        private bool _allArchive;

        /// <summary>
        /// Начало интервала
        /// </summary>
        [Serialize("Start")]
        private DateTime _start;

        /// <summary>
        /// Конец интервала
        /// </summary>
        [Serialize("End")]
        private DateTime _end;

        /// <summary>
        /// Данные за весь архив
        /// </summary>
        public bool AllArchive
        {
            get => _allArchive;
            set
            {
                if (_allArchive != value)
                {
                    _allArchive = value;
                    // Like Start, End and Range, this reports the change under the name "_", so
                    // listeners cannot tell which of them changed.
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Начало интервала, от
        /// </summary>
        public DateTime Start
        {
            get => _start;
            set
            {
                // Start and End are stored exactly as given; their order is not enforced here.
                // They are only combined when Range is read.
                if (_start != value)
                {
                    _start = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Конец интервала
        /// </summary>
        public DateTime End
        {
            get => _end;
            set
            {
                if (_end != value)
                {
                    _end = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Реальный интервал времени. ПУСТО, если необходимо брать данные за весь архив
        /// </summary>
        /// <remarks>Не включает в себя конец интервала</remarks>
        public TimeRange RealRange => AllArchive ? TimeRange.Empty : Range;

        /// <summary>
        /// Интервал времени, в котором начало и конец указаны принудительно 
        /// Правильное значение обеспечивается кодом внутри данного класса
        /// </summary>
        /// <remarks>Не включает в себя конец интервала</remarks>
        public TimeRange Range
        {
            // Each read builds a new TimeRange from the raw fields through TimeRange.Normalized.
            get => TimeRange.Normalized(_start, _end);
            set
            {
                // The value is compared with the current normalized range, so assigning an equal
                // range neither touches the fields nor raises an event.
                if (Range != value)
                {
                    // The fields are written directly rather than through Start and End, so only
                    // one event is raised for both bounds.
                    _start = value.Begin;
                    _end = value.End;
                    OnPropertyChanged();
                }
            }
        }

        ///<summary> Инициализирует экземпляр класса TimeFilterParameter </summary>
        public TimeFilterParameter()
        {
            // The defaults cover the whole archive. Start and End are still filled in, with
            // midnight today and the current local time, so the interval holds a value once
            // AllArchive is cleared. No listener can be attached yet, so the events raised here
            // reach nobody.
            AllArchive = true;
            Start = DateTime.Today;
            End = DateTime.Now;
        }

        ///<summary> Инициализирует экземпляр класса TimeFilterParameter </summary>
        ///<param name="info">Объект, хранящий сериализованные данные объекта.</param>
        ///<param name="context">Объект, содержащий источник и назначение сериализованных данных.</param>
        public TimeFilterParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
