/*
 * Draggable map image sprite whose background can be shown or hidden.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using Axiom.Math;

namespace DRAREREX.System.Map.Contracts.Entities
{
    public interface IMapImagePlane : ISprite, IDraggable
    {
        bool BackgroundVisible { get; set; }
    }
}
