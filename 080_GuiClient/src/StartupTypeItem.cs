/*
 * Pairs a display label (dm) with a StartupType value (vm); CreateStartupTypeArray returns a new
 * ArrayList of the three choices, Automatic, Manual, then Disabled, on each call.
 */
using System.Collections;

using garvito.ru.InfraServer;


namespace GuiClient
{
	public class StartupTypeItem
	{
		public string dm { get { return displayMember; } }
		public garvito.ru.InfraServer.StartupType vm { get { return valueMember; } }

		private string displayMember;
		private StartupType valueMember;

		public StartupTypeItem(string displayMember, StartupType valueMember)
		{
			this.displayMember = displayMember;
			this.valueMember = valueMember;
		}

		public static ArrayList CreateStartupTypeArray()
		{
			ArrayList result = new ArrayList()
			{
				new StartupTypeItem("Automatic", StartupType.ST_AUTOMATIC),
				new StartupTypeItem("Manual", StartupType.ST_MANUAL),
				new StartupTypeItem("Disabled", StartupType.ST_DISABLED)
			};
			return result;
		}
	}
}
