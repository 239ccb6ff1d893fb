/*
 * Holds a terminal's id, its name and its owning store behind IPosTerminal; internal setters let
 * only this assembly fill them.
 */
using DRAREREX.Intellect.Pos.Contracts;

namespace DRAREREX.Intellect.Pos.Data
{
    public class PosTerminal : IPosTerminal
    {
        #region IPosTerminal Members

        public string Id { get; internal set; }
        public string Name { get;  internal set; }
        public IStore Store { get; internal set; }

        #endregion
    }

}
