/*
 * Pairs an Id string with a Name string, exposed as Contracts.IFunction.
 */
namespace DRAREREX.Intellect.Pos.Data
{
    class Function : Contracts.IFunction
    {
        /// <summary>
        /// Internal setters mean only code in this assembly can assign these.
        /// </summary>
        public string Id { get; internal set; }
        public string Name { get; internal set; }
    }
}
