#pragma block-scoped-namespace
namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    ///  Null object for ComponentIdentity
    /// </summary>
    public class NullComponentIdentity : ComponentIdentity
    {
        /// <summary>
        /// init nulls
        /// </summary>
        public NullComponentIdentity()
        {
            // Empty strings rather than nulls, so callers can read the identity parts without null
            // checks.
            SetIdentity(string.Empty, string.Empty, string.Empty);
        }
    }
}
