namespace DRAREREX.Utility
{
    /// <summary>
    /// The constants that are used systemwide
    /// </summary>
    public class AssemblyInfoConsts
    {
        /// <summary>
        /// Company name
        /// </summary> 
        public const string COMPANY_NAME = "NorviVio";

        /// <summary>
        /// PropertyCopyright
        /// </summary> 
        public const string COPYRIGHT = "Copyright © NorviVio 2013";
    }
}
