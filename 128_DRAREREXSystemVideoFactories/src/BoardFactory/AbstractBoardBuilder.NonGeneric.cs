/*
 * Holds the shared name-label skin ID that the event and web builders give their board containers.
 */
namespace DRAREREX.System.Video.Factories.BoardFactory
{
    public abstract class AbstractBoardBuilder
    {
        #region Constants

        public const string NAME_LABEL_SKIN_ID = "{8B2F70E4-296B-4474-85AC-1EAF5A2520CC}";
        #endregion
    }
}
