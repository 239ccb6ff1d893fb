/*
 * Maps a system integrity state, given as the enum or as a raw integer, to its localized display
 * text from StringResources.
 */
namespace DRAREREX.Application.Common
{
    using DRAREREX.Framework.UI.LocalizableResources;

    internal static class SystemIntegrityStateConverter
    {
        public enum State
        {
            Unknown,

            Compromised,

            Trusted,
        }

        public static string Convert(State state)
        {
            return Convert((int)state);
        }

        /// <summary>
        /// Any integer outside the three declared values 0, 1 and 2 falls to the default branch and
        /// gets the Unknown text; Convert(7), for example, returns it.
        /// </summary>
        public static string Convert(int state)
        {
            switch ((State)state)
            {
                case State.Trusted:
                    return StringResources.SystemIntegrityState_Trusted;

                case State.Compromised:
                    return StringResources.SystemIntegrityState_Compromised;

                case State.Unknown:
                    return StringResources.SystemIntegrityState_Unknown;

                default:
                    return StringResources.SystemIntegrityState_Unknown;
            }
        }
    }
}
