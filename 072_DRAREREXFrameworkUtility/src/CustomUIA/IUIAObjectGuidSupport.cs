using System;

namespace DRAREREX.Framework.Utility.CustomUIA
{
    /// <summary>
    /// This interface support an ability to provide a special ID bound to the specified object (i.e. video telemetry). The way to identify object by different codecs
    /// </summary>
    public interface IUIAObjectGuidSupport : IUIAHelpTextSupport
    {
        /// <summary>
        /// Identifier bound to the object so different codecs can refer to it.
        /// </summary>
        Guid ObjectGuid { get; }
    }
}
