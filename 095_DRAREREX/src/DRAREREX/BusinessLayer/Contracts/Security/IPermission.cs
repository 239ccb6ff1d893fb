namespace DRAREREX.BusinessLayer.Contracts.Security
{
    /// <summary>
    /// A permission of a role, comparable with a broader one.
    /// </summary>
    public interface IPermission
    {
        /// <summary>
        /// True when this permission grants nothing that the target does not.
        /// </summary>
        bool IsSubsetOf(IPermission target);
    }
}
