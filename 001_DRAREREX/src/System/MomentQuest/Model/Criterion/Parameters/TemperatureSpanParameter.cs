using DRAREREX.Framework.Utility;
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Temperature range filter. It uses the same "From" and "To" entry names as the speed range.
    /// Neither bound is checked against the other.
    /// </summary>
    [Serializable]
    public class TemperatureSpanParameter : SerializableParameter
    {
        /// <summary>
        /// Элемент. От
        /// </summary>
        private const string ENTRY_TEMPERATURE_FROM = "From";

        /// <summary>
        /// Элемент. До
        /// </summary>
        private const string ENTRY_TEMPERATURE_TO = "To";

        /// <summary>
        /// Элемент. Единицы измерения
        /// </summary>
        private const string ENTRY_TEMPERATURE_UNIT = "Unit";

        /// <summary>
        /// От
        /// </summary>
        [Serialize(ENTRY_TEMPERATURE_FROM)]
        private int _from;

        /// <summary>
        /// До
        /// </summary>
        [Serialize(ENTRY_TEMPERATURE_TO)]
        private int _to;

        /// <summary>
        /// Единицы измерения
        /// </summary>
        /// <remarks>0 - цельсий, 1 - фаренгейт</remarks>
        [Serialize(ENTRY_TEMPERATURE_UNIT)]
        private uint _unit;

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

        /// <summary>
        /// Unit holds 0 for Celsius and 1 for Fahrenheit, but the setter accepts any uint. Changing
        /// it does not convert From or To, so the bounds keep their numbers under the new unit.
        /// </summary>
        public uint Unit
        {
            get => _unit;
            set
            {
                if (_unit != value)
                {
                    _unit = value;
                    OnPropertyChanged(() => Unit);
                }
            }
        }

        ///<summary> Инициализирует экземпляр класса TemperatureSpanParameter </summary>
        public TemperatureSpanParameter()
        {
            // By default the range is 0 to 50 degrees with Unit 0.
            _from = 0;
            _to = 50;
            _unit = 0;
        }

        ///<summary> Инициализирует экземпляр класса TemperatureSpanParameter </summary>
        ///<param name="info">Объект, хранящий сериализованные данные объекта.</param>
        ///<param name="context">Объект, содержащий источник и назначение сериализованных данных.</param>
        public TemperatureSpanParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override string ToString()
        {
            // There is no space after "Unit -", so a new instance prints "Enabled - False, From -
            // 0, To - 50, Unit -0".
            return $"Enabled - {Enabled}, From - {From}, To - {To}, Unit -{Unit}";
        }
    }
}
