namespace DRAREREX.Framework.Utility.Geometry
{
    /// <summary>
    /// Defines a mask filter contract
    /// </summary>
    public interface IMaskFilter
    {
        /// <summary>
        /// Checks maskItem against current mask
        /// </summary>
        /// <param name="maskItem">Test value</param>
        /// <returns>Result of check(true if successfull, false in other case)</returns>
        bool Check(uint maskItem);

        /// <summary>
        /// Applies current mask
        /// </summary>
        /// <returns>The newly value of current mask</returns>
        uint Apply();

        /// <summary>
        /// Get a value which indicates whether filter is inverted
        /// </summary>
        bool IsInverted { get; }
    }
}
