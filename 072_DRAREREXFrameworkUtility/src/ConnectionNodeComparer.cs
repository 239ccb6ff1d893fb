/*
 * Orders connection nodes by host name using the string's own CompareTo comparison.
 */
using System.Collections.Generic;

namespace DRAREREX.Framework.Utility
{
	public class ConnectionNodeComparer : IComparer<ConnectionNode>
	{
		public int Compare(ConnectionNode x, ConnectionNode y)
		{
			return x.HostName.CompareTo(y.HostName);
		}
	}
}
