using DRAREREX.Framework.Utility;
using System;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Holds a single direction number. It is 0 by default because neither constructor sets it, and
    /// the setter accepts any int.
    /// </summary>
    [Serializable]
    public class VehicleDirectionParameter : SerializableParameter
    {
        /// <summary>
        /// Направление ТС
        /// </summary>
        [Serialize("VehicleDirection")]
        private int _direction;

        public int Direction
        {
            get => _direction;
            set
            {
                if (_direction != value)
                {
                    _direction = value;
                    // The change is reported under the name "_", so a listener cannot tell from
                    // the event that Direction changed.
                    OnPropertyChanged();
                }
            }
        }

        ///<summary> Инициализирует экземпляр класса VehicleDirectionParameter </summary>
        public VehicleDirectionParameter()
        {
        }

        ///<summary> Инициализирует экземпляр класса VehicleDirectionParameter </summary>
        ///<param name="info">Объект, хранящий сериализованные данные объекта.</param>
        ///<param name="context">Объект, содержащий источник и назначение сериализованных данных.</param>
        public VehicleDirectionParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
