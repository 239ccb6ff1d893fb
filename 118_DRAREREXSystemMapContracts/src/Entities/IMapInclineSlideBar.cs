/*
 * Fadeable, mouse-aware sprite for the map incline slide bar, styled by a MapInclineSlideBarStyle.
 */
namespace DRAREREX.System.Map.Contracts.Entities
{
    public interface IMapInclineSlideBar: ISprite, IMouseSupport, IFadeable
    {
        MapInclineSlideBarStyle Style { get; set; }
    }
}
