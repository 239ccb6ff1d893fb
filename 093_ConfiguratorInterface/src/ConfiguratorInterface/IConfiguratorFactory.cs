namespace ConfiguratorInterface
{
	/// <summary>
	/// IConfiguratorFactory используется GUI и создает нужные конфигураторы
	/// </summary>
    public interface IConfiguratorFactory
	{
		/// <summary>
		/// FallbackConfigurator's constructor takes this same manager and uid pair.
		/// </summary>
		IConfigurator CreateConfigurator(IManager mgr, string uid);
	}

}
