/*
 * Function number and name alongside a separate display name string.
 */
namespace DRAREREX.Intellect.Pos.Types
{
    public class PosFunction
    {
        public string FunctionName { get; set; }
        public int FunctionNumber { get; set; }
        public string DisplayName { get; set; }
    }
}
