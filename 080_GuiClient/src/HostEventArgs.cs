/*
 * Event data that carries the name of a single host.
 */
using System;

namespace GuiClient
{
	internal class HostEventArgs : System.EventArgs
	{
		public readonly string hostName;

		public HostEventArgs(string hostName)
		{
			this.hostName = hostName;
		}
	}
}
