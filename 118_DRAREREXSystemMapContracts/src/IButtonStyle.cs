/*
 * Maps a given button to the name of the material used to draw it.
 */
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.Contracts
{
    public interface IButtonStyle
    {
        string GetMaterialName(IButton button);
    }
}
