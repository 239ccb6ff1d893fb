/*
 * Builds the list of detector types a user may still add. For each supported factory it counts the
 * existing detectors of that type, and offers the type only while that count is below the
 * factory's maximum. The first type offered becomes the preselected DetectorType.
 */
using System.Collections.Generic;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
	public class DeviceDetectorFactoryParams : DetectorFactoryParamsBase
	{
		#region [.ctor]

		public DeviceDetectorFactoryParams(IUnitCollection<DeviceDetectorUnit> detectors)
		{
			garvito.ngp.Common.GuardBl.ArgumentNotNull(detectors, "detectors");

			foreach (DeviceDetectorFactory factory in detectors.SupportedTypes)
			{
				// A factory with MaximumCount 1 and one existing detector gives 1 < 1, which is
				// false, so its type is left out.
				if (getCountByType(detectors, factory.TypeName) < factory.MaximumCount)
				{
					if (_detectorTypeList.Count == 0)
					{
						DetectorType = factory.DetectorUnitType;
					}

					_detectorTypeList.Add(new UnitTypeWrapper(factory.DetectorUnitType));
				}
			}
		}

		#endregion [.ctor]

		#region [Utility methods]
		/// <summary>
		/// Matches on each detector's type Id against the factory's TypeName; returns 0 for an
		/// empty sequence.
		/// </summary>
		private int getCountByType(IEnumerable<DeviceDetectorUnit> sequence, string type)
		{
			int count = 0;
			foreach (DetectorBaseUnit item in sequence)
			{
				if (item.DetectorType.Id == type)
				{
					count++;
				}
			}
			return count;
		}	
		#endregion [Utility methods]

    }
}
