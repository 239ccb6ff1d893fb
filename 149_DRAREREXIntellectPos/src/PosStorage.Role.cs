namespace DRAREREX.Intellect.Pos
{
    public partial class PosStorage
    {
        /// <summary>
        /// The site's roles that the POS settings pages check (by name): the site's administrators and the POS
        /// plug-in's operators (PosRoles.PosOperator).
        /// </summary>
        public enum Role
        {
            Administrator,
            PosOperator
        }
    }
}
