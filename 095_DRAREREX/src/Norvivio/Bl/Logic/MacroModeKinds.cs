namespace Norvivio.Bl.Logic
{
    /// <summary>
    /// The kind of a macro as the menus ask for it: the mode's oneof says whether it is an autorule or a
    /// continuous macro (133 MacroExtensions).
    /// </summary>
    public sealed partial class MacroMode
    {
        public bool IsAutorule => TypeCase == TypeOneofCase.Autorule;

        public bool IsContinious => TypeCase == TypeOneofCase.Continuous;
    }
}
