namespace Norvivio.Bl.Package
{
    /// <summary>
    /// The update check's answer as the client reads it.
    /// </summary>
    public sealed partial class CheckPackageAvailabilityResponse
    {
        /// <summary>
        /// True when the server offered no package.
        /// </summary>
        public bool IsEmpty => string.IsNullOrEmpty(PackageId);

        /// <summary>
        /// PackageVersion as a version; 0.0 when it is not one.
        /// </summary>
        public System.Version Version => System.Version.TryParse(PackageVersion, out var version) ? version : new System.Version();
    }
}
