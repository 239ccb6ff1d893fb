using System;

namespace DRAREREX.BusinessLayer.NGP
{
    /// <summary>
    /// 3.2:
    /// Аннотация методов, которым нужен дополнительный рефакторинг после запуска конвертации объектов.
    /// Позволяет быстро найти все места в кодовой базе, где необходимо внести правки после конвертации объектов.
    /// </summary>
    public class NeedManualAdjustmentAttribute : Attribute
    {
        /// <summary>
        /// The reason is stored exactly as passed, so null or empty is accepted and no check is
        /// made here.
        /// </summary>
        public NeedManualAdjustmentAttribute(string reason)
        {
            Reason = reason;
        }

        public string Reason { get; private set; }
    }
}
