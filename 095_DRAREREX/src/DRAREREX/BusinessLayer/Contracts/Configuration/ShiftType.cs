namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    using System;

    /// <summary>
    /// Defines available shift type.
    /// </summary>
    [Serializable]
    public enum ShiftType
    {
        /// <summary>
        /// Day/night shift
        /// </summary>
        DayNight,

        // older contract's name, for its callers (028 UIOptions)
        Rotation = 1
    }
}
