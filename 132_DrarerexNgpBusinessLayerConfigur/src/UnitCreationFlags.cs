namespace Drarerex.Ngp.BusinessLayer.Configuration
{
    using System;

    /// <summary>
    /// Флаги регулирующие создание сущности проекта.
    /// </summary>
    [Flags]
    public enum UnitCreationFlags
    {
        /// <summary>
        /// Создание данного типа юнита не поддерживается.
        /// </summary>
        NotSupported = 0, 

        /// <summary>
        /// Создание данного типа юнита поддерживается.
        /// </summary>
        Supported = 0x01, 

        /// <summary>
        /// Создание юнита данного типа может требовать ручной настройки его параметров.
        /// </summary>
        ManualAdjustment= 0x02,

        /// <summary>
        /// Создание юнита данного типа может подразумевать наличие режима обнаружения.
        /// </summary>
        DiscoveringMode= 0x04,

        /// <summary>
        /// Flag values are powers of two so they combine with Supported and the others.
        /// </summary>
        MultiDescription = 0x08,

        UncertainDescription = 0x10,

        /// <summary>
        /// The creation status of a new unit's parameters: creation is enabled (the same value as Supported).
        /// </summary>
        Enabled = Supported,

        /// <summary>
        /// The creation status of a new unit's parameters: creation is disabled (the same value as NotSupported).
        /// </summary>
        Disabled = NotSupported,

        /// <summary>
        /// The repository describes a driver for the unit.
        /// </summary>
        Recognized = 0x20,

        /// <summary>
        /// Several driver packages fit, so the driver is left to choose.
        /// </summary>
        FreeDriverPackageFound = 0x40



    }
}
