namespace Norvivio.Bl.Logic
{
    /// <summary>
    /// A macro is one of the programming objects the macro editor shows (133 MacroTreeTransformer); Guid, Name and
    /// Domain are its own.
    /// </summary>
    public sealed partial class MacroConfig : IProgrammingObject
    {
    }
}
