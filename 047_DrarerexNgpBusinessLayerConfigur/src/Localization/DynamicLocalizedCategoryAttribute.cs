using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DynamicLocalization;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization
{
	/// <summary>
	///  Представляет динамический атрибут категории свойства.
	/// </summary>
	public class DynamicLocalizedCategoryAttribute : System.ComponentModel.CategoryAttribute
	{
		/// <summary>
		/// The driver may be null; it is only passed on to DynamicLocalizationManager.
		/// </summary>
		private readonly Parser.DeviceInfo.Driver _driver;

		/// <summary>
		///  Конструктор.
		/// </summary>
		/// <param name="driver"></param>
		/// <param name="localizationKey"></param>
		public DynamicLocalizedCategoryAttribute(Parser.DeviceInfo.Driver driver, string localizationKey)
			: base(localizationKey)
		{
			GuardBl.ArgumentNotNull(localizationKey, "localizationKey");

			_driver = driver;
		}

		/// <summary>
		///  Получить строку с локализованным тексом категории свойства.
		/// </summary>
		protected override string GetLocalizedString(string value)
		{
			// The lookup runs through the CategoryAttribute base, which uses this override to map
			// the key to text.
			return DynamicLocalizationManager.Instance.GetLocalizationText(_driver, value);
		}
	}
}
