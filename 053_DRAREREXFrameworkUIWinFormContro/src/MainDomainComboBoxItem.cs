/*
 * Pairs a host name with a domain name for a combo box; ToString returns only the domain, which is
 * what the list displays.
 */
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls {
	public class MainDomainComboBoxItem {
		public string HostName { get; private set; }
		public string DomainName { get; private set; }

		public MainDomainComboBoxItem( string hostName, string domainName ) {
			this.HostName = hostName;
			this.DomainName = domainName;
		}

		public override string ToString() {
			return this.DomainName;
		}
	}
}
