namespace ConfiguratorInterface
{
	/// <summary>
	/// Базовый класс для всех офферов, представляющих абстрактный компонент или сервис
	/// </summary>
	public abstract class NamedOffer : OfferBase
	{
		/// <summary>
		/// Поддерживающий объект в терминах VMS
		/// </summary>
		[Property(true, IsReference = true)]
		public string access_point = string.Empty;

		public NamedOffer()
			: base()
		{
		}

		public NamedOffer(string accessPoint)
			: base()
		{
			// The parameterless constructor keeps access_point empty. A null argument here is
			// stored as null.
			access_point = accessPoint;
		}
	}

	/// <summary>
	/// Базовый класс для всех офферов, представляющих данные о компоненте (не сервис)
	/// </summary>
	public abstract class MetaOffer : NamedOffer
	{
		public MetaOffer(string accessPoint)
			: base(accessPoint)
		{
		}
	}
}
