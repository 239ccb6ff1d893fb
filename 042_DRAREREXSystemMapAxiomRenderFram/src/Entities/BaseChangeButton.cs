using System.Windows.Forms;
using Axiom.Math;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities;

internal abstract class BaseChangeButton : Button
{
    protected BaseChangeButton(MapScene scene) : base(scene)
    {
        Cursor = Cursors.SizeAll;
        // Gives edit buttons a priority 10 above their parent.
        ParentPriorityOffset = 10;
    }

    /// <summary>
    /// The button's place in the scene, its node's position corrected first.
    /// </summary>
    public Vector3 GetCorrectedPosition()
    {
        CorrectNodePosition();
        return Node?.DerivedPosition ?? Vector3.Zero;
    }
}
