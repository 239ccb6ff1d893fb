using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;

namespace DRAREREX.Application.LogRotate.Properties
{
	[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.7.0.0")]
	internal sealed partial class Settings : ApplicationSettingsBase
	{
		public static Settings Default
		{
			get
			{
				return defaultInstance;
			}
		}

		[ApplicationScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("")]
		public string Localization
		{
			get
			{
				return (string)this["Localization"];
			}
		}

        private static Settings defaultInstance = (Settings)(object)Synchronized(new Settings());
    }
}
