using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Represents a collection of host configurations.
    /// </summary>
    public interface IHostConfigurationCollection
    {
        /// <summary>
        /// Gets a value indicating whether the collection contains a host name.
        /// </summary>
        /// <param name="hostName">The host name to find.</param>
        /// <returns>
        /// <b>true</b> if the collection contains a host name; otherwise, <b>false</b>.
        /// </returns>
        bool Contains(string hostName);

        /// <summary>
        /// Gets a collection of host names.
        /// </summary>
        /// <returns>
        /// Collection of host names.
        /// </returns>
        IEnumerable<string> HostNames { get; } 

        /// <summary>
        /// Removes host configuration by its host name.
        /// </summary>
        /// <param name="hostName">The host name to remove.</param>
        void Remove(string hostName);

        /// <summary>
        /// Gets or sets current configuration revision. 
        /// </summary>
        long Revision { get; set; }

        /// <summary>
        /// Replaces host names in the collection.
        /// </summary>
        /// <param name="hostNameMap">The map final host name to final host name.</param>
        void Replace(IDictionary<string, string> hostNameMap);
    }
}
