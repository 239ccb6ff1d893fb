/*
 * Contract for one segment of a device node marker: a mouse-aware scene sprite with a style, an
 * open flag and a matrix offset for its icon.
 */
using Axiom.Core;
using Axiom.Math;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.Contracts.Entities
{
    public interface IDeviceNodeMarkerSegmentEntity : ISprite, ISceneEntity, IMouseSupport
    {
        IDeviceNodeMarkerSegmentStyle Style { get; set; }
        bool IsOpened { get; set; }
        Matrix4 IconTransformationOffset { get; set; }
    }
}
