using DRAREREX.Framework.Utility;
using System;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Holds a single headlights value. It is 0 by default because neither constructor sets it, and
    /// the setter accepts any int.
    /// </summary>
    [Serializable]
    public class VehicleHeadlightsParameter : SerializableParameter
    {
        /// <summary>
        /// Наличие светового прибора
        /// </summary>
        [Serialize("VehicleHeadlights")]
        private int _headlights;

        public int VehicleHeadlights
        {
            get => _headlights;
            set
            {
                if (_headlights != value)
                {
                    _headlights = value;
                    // The change is reported under the name "_", so a listener cannot tell from
                    // the event that VehicleHeadlights changed.
                    OnPropertyChanged();
                }
            }
        }

        ///<summary> Инициализирует экземпляр класса VehicleHeadlightsParameter </summary>
        public VehicleHeadlightsParameter()
        {
        }

        ///<summary> Инициализирует экземпляр класса VehicleHeadlightsParameter </summary>
        ///<param name="info">Объект, хранящий сериализованные данные объекта.</param>
        ///<param name="context">Объект, содержащий источник и назначение сериализованных данных.</param>
        public VehicleHeadlightsParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
