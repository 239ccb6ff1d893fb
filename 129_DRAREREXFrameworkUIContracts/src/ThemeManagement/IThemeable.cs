namespace DRAREREX.Framework.UI.Contracts.ThemeManagement
{
    /// <summary>
    /// Контрол, имеющий внешний вид, настройки которого можно менять в темах.
    /// </summary>
    public interface IThemeable
    {
        /// <summary>
        /// Key that picks this control's settings in a theme.
        /// </summary>
        string SkinId { get; }
    }
}
