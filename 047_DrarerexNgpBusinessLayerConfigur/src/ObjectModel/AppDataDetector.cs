/*
 * Pairs a short application name with an AppDataType value.
 */
using System;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
	public struct AppDataDetector
	{
		public string ShortAppName;
		public AppDataType Type;
	}
} 
