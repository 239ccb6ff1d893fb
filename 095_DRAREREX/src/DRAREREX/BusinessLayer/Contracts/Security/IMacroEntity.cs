/*
 * A secured entity for a macro that also reports which mode case the macro uses.
 */
using Norvivio.Bl.Logic;
using Norvivio.Bl.Security;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    public interface IMacroEntity :
        ISecuredEntity
    {
        MacroMode.TypeOneofCase Mode { get; }
    }
}
