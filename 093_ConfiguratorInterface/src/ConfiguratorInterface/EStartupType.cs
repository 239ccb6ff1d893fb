/*
 * Enumerates how an object starts: automatically, manually, or disabled.
 */
namespace ConfiguratorInterface
{
    ///<summary>Тип запуска объекта</summary>
    public enum EStartupType {
        ST_AUTOMATIC = 0,
        ST_MANUAL = 1,
        ST_DISABLED = 2,
    }
}
