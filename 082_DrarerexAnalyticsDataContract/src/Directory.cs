/*
 * A named node, such as a domain or region, identified by Guid. Deleted is left out of the JSON
 * while false, and a Guid.Empty Uid counts as empty.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace Drarerex.Analytics.DataContract
{
	public class Directory
	{
		[JsonProperty(Order = 2, Required = Required.Always)]
		public Guid Uid { get; set; }

		[JsonProperty(Order = 3, NullValueHandling = NullValueHandling.Ignore)]
		public string Name { get; set; }

		public Directory() {}

		public Directory(Guid uid, string name)
		{
			Uid = uid;
			Name = name;
		}

		[JsonProperty(Order = 4, DefaultValueHandling = DefaultValueHandling.Ignore)]
		[DefaultValue(false)]
		public bool Deleted { get; set; }
	}
}
