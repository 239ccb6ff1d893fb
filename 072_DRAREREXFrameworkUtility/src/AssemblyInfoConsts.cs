namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Глобальные константы сборки Интеллектуальных штуковин
    /// </summary>
    public class AssemblyInfoConsts
    {
        /// <summary>
        /// Shared by the assembly attributes of every project that references these constants.
        /// </summary>
        public const string COMPANY_NAME = "NorviVio";
        public const string COPYRIGHT = "Copyright © NorviVio 2013";
    }
}
