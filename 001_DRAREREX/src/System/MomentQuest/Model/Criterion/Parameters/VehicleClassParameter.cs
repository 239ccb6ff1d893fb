using DRAREREX.Framework.Utility;
using System;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Holds a single vehicle class number. It is 0 by default because neither constructor sets it,
    /// and any int is accepted.
    /// </summary>
    [Serializable]
    public class VehicleClassParameter : SerializableParameter
    {
        /// <summary>
        /// Класс ТС
        /// </summary>
        [Serialize("VehicleClass")]
        private int _class;

        public int VehicleClass
        {
            get => _class;
            set
            {
                if (_class != value)
                {
                    _class = value;
                    // The change is reported under the name "_", so a listener cannot tell from
                    // the event that VehicleClass changed.
                    OnPropertyChanged();
                }
            }
        }

        ///<summary> Инициализирует экземпляр класса VehicleClassParameter </summary>
        public VehicleClassParameter()
        {
        }

        ///<summary> Инициализирует экземпляр класса VehicleClassParameter </summary>
        ///<param name="info">Объект, хранящий сериализованные данные объекта.</param>
        ///<param name="context">Объект, содержащий источник и назначение сериализованных данных.</param>
        public VehicleClassParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
