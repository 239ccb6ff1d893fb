/*
 * Builds and parses unit paths of the form hosts/node/service, with an optional trailing type and
 * id pair.
 */
using System.Text.RegularExpressions;

namespace DRAREREX.BusinessLayer.Contracts.Configurator
{
	public struct UnitId
	{
		public string NodeId;
		public string ServiceId;
		public string SubunitType;
		public string SubunitId;

		public override string ToString()
		{
			string id = $"hosts/{NodeId}/{ServiceId}";
			// An empty type leaves out the pair, so hosts/a/b parses and prints back unchanged.
			if (!string.IsNullOrEmpty(SubunitType))
			{
				id = id + $"/{SubunitType}/{SubunitId}";
			}
			return id;
		}

		/// <summary>
		/// Text that does not match leaves all four fields null from this(); a match without the
		/// optional pair sets SubunitType and SubunitId to empty strings.
		/// </summary>
		internal UnitId(string uid) : this()
		{
			Match match = _parser.Match(uid);
			if (match.Success)
			{
				this.NodeId    = match.Groups[nameof(NodeId)].Value;
				this.ServiceId = match.Groups[nameof(ServiceId)].Value;
				this.SubunitType = match.Groups[nameof(SubunitType)].Value;
				this.SubunitId = match.Groups[nameof(SubunitId)].Value;
			}
		}

		private static readonly Regex _parser = new Regex(@"hosts/(?<NodeId>[^/]+)/(?<ServiceId>[^/]+)(/(?<SubunitType>[^/]+)/(?<SubunitId>[^/]+))?");

		public static UnitId Create(string uid)
		{
			return new UnitId(uid);
		}
	}
}
