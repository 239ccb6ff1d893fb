/*
 * One fadeable part of the incline slide bar whose material can be swapped by name.
 */
namespace DRAREREX.System.Map.Contracts.Entities
{
    public interface IMapInclineSlideBarElement : ISprite, IMouseSupport, IFadeable
    {
        void SetMaterial(string materialName);
    }
}
