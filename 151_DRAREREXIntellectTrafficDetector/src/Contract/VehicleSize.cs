namespace DRAREREX.Intellect.TrafficDetectorDataSource.Contract
{
	///<summary>Класс ТС по размеру</summary>
	public enum VehicleSize
	{
		///<summary>Малогабаритные</summary>
		Small,
		///<summary>Среднегабаритные</summary>
		Middle,
		///<summary>Крупногабаритные</summary>
		Large
	}
}
