/*
 * Abstract change button for camera video frames: sets the billboard to the default sprite offset
 * and a hand cursor, and leaves placement by offset to subclasses.
 */
using System.Windows.Forms;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities;

internal abstract class BaseCameraVideoFrameChangeButton : BaseChangeButton, ICameraVideoFrameChangeButton
{
    protected BaseCameraVideoFrameChangeButton(MapScene scene) : base(scene)
    {
        Link.Billboard.LocationOffset = SpriteBase.DEFAULT_LOCATION_OFFSET;
        Cursor = Cursors.Hand;
    }

    public abstract void SetPosition(float offset);
}
