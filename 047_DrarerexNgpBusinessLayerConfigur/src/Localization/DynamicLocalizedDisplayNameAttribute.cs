using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DynamicLocalization;
using garvito.ngp.Common;
using System.ComponentModel;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization
{
	/// <summary>
	/// Представляет динамический атрибут отображаемого имени свойства.
	/// </summary>
	public class DynamicLocalizedDisplayNameAttribute : DisplayNameAttribute
	{
		/// <summary>
		/// Инициализирует экземпляр класса <see cref="DynamicLocalizedDisplayNameAttribute" /> с указанным отображаемым именем.
		/// </summary>
		/// <param name="driver"></param>
		/// <param name="localizationKey">Ключ локализации свойства.</param>
		public DynamicLocalizedDisplayNameAttribute(Parser.DeviceInfo.Driver driver, string localizationKey)
		{
			// Only the key is checked for null; the driver may be null.
			GuardBl.ArgumentNotNull(localizationKey, "localizationKey");

			this._driver = driver;
			this._localizationKey = localizationKey;
		}

		public override string DisplayName
		{
			get
			{
				// Resolved on each read rather than in the constructor, so language changes take
				// effect without new attributes.
				return DynamicLocalizationManager.Instance.GetLocalizationText(_driver, _localizationKey);
			}
		}

		private Parser.DeviceInfo.Driver _driver;
		private string _localizationKey;
	}
}
