using System;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// An event of a camera's equipment (older business layer): its connection to the device was made or lost.
    /// </summary>
    public class EquipmentEventArgs : EventArgs
    {
        public EquipmentEventArgs(EEquipmentEventType type)
        {
            Type = type;
        }

        public EEquipmentEventType Type { get; }
    }

    public enum EEquipmentEventType
    {
        Connected,
        Disconnected
    }
}
