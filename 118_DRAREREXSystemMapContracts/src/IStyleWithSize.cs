/*
 * Style that gives a preferred size for a given scene entity.
 */
using System.Drawing;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.Contracts
{
    public interface IStyleWithSize
    {
        SizeF GetPreferredSize(ISceneEntity videoCamera);
     }
}
