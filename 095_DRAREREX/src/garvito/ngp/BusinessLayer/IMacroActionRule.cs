namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// A rule of an older macro (Macro.EventRules): an action the macro runs (older business layer; the gRPC macros
    /// hold Norvivio.Bl.Logic.MacroActionRule).
    /// </summary>
    public interface IMacroActionRule
    {
    }
}
