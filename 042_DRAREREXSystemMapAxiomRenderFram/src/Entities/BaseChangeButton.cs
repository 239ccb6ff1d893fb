using System.Windows.Forms;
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
}
