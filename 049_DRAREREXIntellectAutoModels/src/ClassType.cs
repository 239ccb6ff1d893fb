/*
 * Two enumerations label a vehicle's type class and its size.
 */
namespace DRAREREX.Intellect.Auto.Models
{
	public enum VehicleClass
	{
		/// <summary>
		/// At -1, this sits outside the 0 to 5 range of known classes.
		/// </summary>
		Unknow = -1,
		Motorcycle = 0,
		Car = 1,
		SmallTruck = 2,
		Bus = 3,
		LargeTruck = 4,
		TrailersAndRoadtrains = 5,
	}

	public enum VehicleSize
	{
		Small = 0,
		Middle,
		Large
	}

}
