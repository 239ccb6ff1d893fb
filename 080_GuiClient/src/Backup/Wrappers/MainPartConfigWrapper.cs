/*
 * Wrapper for the main part of a service configuration. All storage and the handling of a missing
 * value come from ObjectConfigPartWrapperBase, and the parameterless constructor gives an
 * uninitialized part.
 */
using System;
using System.Runtime.Serialization;
using garvito.ru.InfraServer._New;

namespace GuiClient.Backup.Wrappers
{
    [Serializable]
    public class MainPartConfigWrapper : ObjectConfigPartWrapperBase<SMainConfig>
    {
        public MainPartConfigWrapper(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public MainPartConfigWrapper(SMainConfig main) : base(main)
        {
        }

        public MainPartConfigWrapper()
        {}
    }
}
