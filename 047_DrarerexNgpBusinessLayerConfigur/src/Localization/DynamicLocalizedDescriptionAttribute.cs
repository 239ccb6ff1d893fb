/*
 * Description attribute whose text is looked up on every read of Description through
 * DynamicLocalizationManager, using the driver and key stored by the constructor, so the shown
 * text is whatever the manager returns at that moment rather than a value fixed when the attribute
 * is built.
 */
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DynamicLocalization;
using garvito.ngp.Common;
using System.ComponentModel;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization
{
	/// <summary>
	///  Представляет динамический атрибут описания свойства.
	/// </summary>
	public class DynamicLocalizedDescriptionAttribute : DescriptionAttribute
	{
		/// <summary>
		///  Конструктор.
		/// </summary>
		/// <param name="driver"></param>
		/// <param name="localizationKey"></param>
		public DynamicLocalizedDescriptionAttribute(Parser.DeviceInfo.Driver driver, string localizationKey)
		{
			// Only the key is checked; the driver is stored exactly as passed.
			GuardBl.ArgumentNotNull(localizationKey, "localizationKey");

			this._driver = driver;
			this._localizationKey = localizationKey;
		}

		/// <summary>
		/// Локализованное описание свойства.
		/// </summary>
		public override string Description
		{
			get
			{
				return DynamicLocalizationManager.Instance.GetLocalizationDescription(_driver, _localizationKey);
			}
		}

		private Parser.DeviceInfo.Driver _driver;
		private string _localizationKey;
	}
}
