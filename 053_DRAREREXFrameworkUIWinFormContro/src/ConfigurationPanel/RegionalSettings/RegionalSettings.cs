using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.RegionalSettings
{
    /// <summary>
    /// Представляет параметры локализации
    /// </summary>
    public sealed class RegionalSettings : IRegionalSettings
    {
        /// <summary>
        /// Представляет текущую культуру
        /// </summary>
        [DisplayName("UIOptionsEditor_cultureLabel")]
        public string CultureName { get; set; }

        /// <summary>
        /// Представляет текущий календарь
        /// </summary>
        [DisplayName("UIOptionsEditor_calendarTypeLabel")]
        public CalendarType Calendar { get; set; }
    }
}
