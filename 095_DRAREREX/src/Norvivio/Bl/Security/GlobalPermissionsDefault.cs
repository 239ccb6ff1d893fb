namespace Norvivio.Bl.Security
{
    public sealed partial class GlobalPermissions
    {
        /// <summary>
        /// The permissions of a role for which none were given: every field at its proto default.
        /// A new message each time, so a role that changes its permissions changes no other role's.
        /// </summary>
        public static GlobalPermissions Default => new GlobalPermissions();
    }
}
