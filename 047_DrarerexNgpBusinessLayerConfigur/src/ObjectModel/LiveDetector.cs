/*
 * Groups an application name with its source data types and detectors; a default instance leaves
 * both lists null.
 */
using garvito.ngp.Common;
using System.Collections.Generic;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
	public struct LiveDetector
	{
		public string ShortAppName;
		public List<AppDataType> AppDataSourceTypes;
		public List<AppDataDetector> AppDataDetectors;
	}
} 
