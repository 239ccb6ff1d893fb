using omg.org.CosTrading;

namespace ConfiguratorInterface
{
    #region Comment
    /// <summary>/// Provides an access to unitype offers aggregated by offer type./// </summary>

    /// <summary>/// Provides an access to unitype offers aggregated by offer type./// </summary>
    #endregion Comment
    public interface IUnitypeOffers
    {
        /// <summary>
        /// Filters offers based on a condition specified.
        /// </summary>
        /// <param name="condition">A predicate that an offer has to satisfy.</param>
        /// <returns>An array of offers matched by the condition, can be empty if none found.</returns>
        Offer[] Filter(FilterPredicate condition);

        /// <summary>
        /// Filters offers based on a condition specified. 
        /// If none found returns 'null'.
        /// </summary>
        /// <param name="condition">A predicate that an offer has to satisfy.</param>
        /// <returns>An offer matched by the condition, could be 'null' if none found.</returns>
        Offer? FilterOne(FilterPredicate condition);
    }
    

    #region Comment
    /// <summary>
    /// Provides an access to all offers registered by the host specified.
    /// </summary>

	/// <summary>
	/// Provides an access to all offers registered by the host specified.
	/// </summary>
    #endregion Comment
	public interface IHostOffers
	{
        #region Comment
        /// <summary>
        /// Returns an access to the offers of the certain type.
        /// </summary>
        /// <param name="type">
        /// Type of offer.
        /// </param>
        /// <returns>
        /// An access to the offers of the certain type.
        /// </returns>

		/// <summary>
		/// Returns an access to the offers of the certain type.
		/// </summary>
		/// <param name="type">
		/// Type of offer.
		/// </param>
		/// <returns>
		/// An access to the offers of the certain type.
		/// </returns>
        #endregion Comment
        IUnitypeOffers SelectByType(string type);
	}


    #region Comment
    /// <summary>
    /// Provides an access to all offer managed by offers manager.
    /// </summary>

	/// <summary>
	/// Provides an access to all offer managed by offers manager.
	/// </summary>
    #endregion Comment
    public interface IOffersManager
	{
        #region Comment
        /// <summary>
        /// Registers current configurator application as a host for further use.
        /// </summary>
        /// <param name="hostName">
        /// The name of host to register.
        /// </param>
        /// <returns>
        /// An access object for just registered host.
        /// </returns>

		/// <summary>
		/// Registers current configurator application as a host for further use.
		/// </summary>
		/// <param name="hostName">
		/// The name of host to register.
		/// </param>
		/// <returns>
		/// An access object for just registered host.
		/// </returns>
        #endregion Comment
        IHostOffers RegisterHost(string hostName);

        #region Comment
        /// <summary>
        /// Clears an offers cache.
        /// </summary>

		/// <summary>
		/// Clears an offers cache.
		/// </summary>
        #endregion Comment
        void ClearCache();

		/// <summary>
		/// Makes the managed offers unavailable to callers; ClearCache is a separate operation.
		/// </summary>
		void DisableOffers();
	}
}
