using DRAREREX.Framework.Utility;
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Speed range filter. There is no check that From is at most To or that either lies within
    /// 0..MAX_VEHICLE_SPEED.
    /// </summary>
    [Serializable]
    public class SpeedSpanParameter : SerializableParameter
    {
        /// <summary>
        /// Максимально возможная скорость транспортного средства
        /// </summary>
        public const int MAX_VEHICLE_SPEED = 450;

        /// <summary>
        /// Элемент. От
        /// </summary>
        private const string ENTRY_SPEED_FROM = "From";

        /// <summary>
        /// Элемент. До
        /// </summary>
        private const string ENTRY_SPEED_TO = "To";

        /// <summary>
        /// От
        /// </summary>
        [Serialize(ENTRY_SPEED_FROM)]
        private int _from;

        /// <summary>
        /// До
        /// </summary>
        [Serialize(ENTRY_SPEED_TO)]
        private int _to;

        /// <summary>
        /// PropertyChanged is raised only when the value actually changes, as it is for To.
        /// </summary>
        public int From
        {
            get => _from;
            set
            {
                if (_from != value)
                {
                    _from = value;
                    OnPropertyChanged(() => From);
                }
            }
        }

        public int To
        {
            get => _to;
            set
            {
                if (_to != value)
                {
                    _to = value;
                    OnPropertyChanged(() => To);
                }
            }
        }

        ///<summary> Инициализирует экземпляр класса SpeedSpanParameter </summary>
        public SpeedSpanParameter()
        {
            // By default the range covers every speed, from 0 to MAX_VEHICLE_SPEED (450).
            _from = 0;
            _to = MAX_VEHICLE_SPEED;
        }

        ///<summary> Инициализирует экземпляр класса SpeedSpanParameter </summary>
        ///<param name="info">Объект, хранящий сериализованные данные объекта.</param>
        ///<param name="context">Объект, содержащий источник и назначение сериализованных данных.</param>
        public SpeedSpanParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// A new instance prints "Enabled - False, From - 0, To - 450".
        /// </summary>
        public override string ToString()
        {
            return $"Enabled - {Enabled}, From - {From}, To - {To}";
        }
    }
}
