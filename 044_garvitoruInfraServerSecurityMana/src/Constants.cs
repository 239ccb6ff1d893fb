/*
 * Publishes IDL constants as .NET types. Each sealed class wraps one const ConstVal under its own
 * repository ID, and its private constructor stops it from being instantiated. Callers read the
 * value directly as ClassName.ConstVal, which is compiled into their code.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    using Ch.Elca.Iiop.Idl;

    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/LIMIT_NAME__VIDEO_CHANNELS_ON_LAYOUT:1.0")]
    public sealed class LIMIT_NAME__VIDEO_CHANNELS_ON_LAYOUT : Ch.Elca.Iiop.Idl.IIdlEntity {
        /// <summary>
        /// The attributes map this constant to a narrow IDL string rather than a wide one.
        /// </summary>
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        public const string ConstVal = "video_channels_on_layout";

        private LIMIT_NAME__VIDEO_CHANNELS_ON_LAYOUT() {
        }
    }

    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/SIRM_FLAG_SHOW_UNDEFINED:1.0")]
    public sealed class SIRM_FLAG_SHOW_UNDEFINED : Ch.Elca.Iiop.Idl.IIdlEntity {
        /// <summary>
        /// Zero sets no bit, so it is the value that remains when none of the other flags is
        /// chosen.
        /// </summary>
        public const int ConstVal = 0;

        private SIRM_FLAG_SHOW_UNDEFINED() {
        }
    }

    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/SIRM_FLAG_SHOW_WARNING_ADMIN:1.0")]
    public sealed class SIRM_FLAG_SHOW_WARNING_ADMIN : Ch.Elca.Iiop.Idl.IIdlEntity {
        public const int ConstVal = 1;

        private SIRM_FLAG_SHOW_WARNING_ADMIN() {
        }
    }

    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/SIRM_FLAG_SHOW_WARNING_ALL:1.0")]
    public sealed class SIRM_FLAG_SHOW_WARNING_ALL : Ch.Elca.Iiop.Idl.IIdlEntity {
        public const int ConstVal = 2;

        private SIRM_FLAG_SHOW_WARNING_ALL() {
        }
    }

    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/SIRM_FLAG_DISABLE_UI:1.0")]
    public sealed class SIRM_FLAG_DISABLE_UI : Ch.Elca.Iiop.Idl.IIdlEntity {
        /// <summary>
        /// The nonzero flags 1, 2 and 4 each take a distinct bit, so they can be combined with
        /// bitwise OR. For example, 1 | 4 gives 5, and (5 &amp; 4) != 0 tests for this flag.
        /// </summary>
        public const int ConstVal = 4;

        private SIRM_FLAG_DISABLE_UI() {
        }
    }
}
