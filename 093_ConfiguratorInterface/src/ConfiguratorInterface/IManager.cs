namespace ConfiguratorInterface
{
	/// <summary>
	/// Всё, что GUI даёт конфигураторам и пользовательским объектам: доступ к серверным объектам
	/// (IClientHelper), управление ими (IAdminHelper) и функции GUI (IGuiHelper).
	/// </summary>
	public interface IManager : IClientHelper, IAdminHelper, IGuiHelper
	{
	}
}
