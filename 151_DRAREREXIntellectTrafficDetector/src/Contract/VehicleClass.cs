namespace DRAREREX.Intellect.TrafficDetectorDataSource.Contract
{
	///<summary>Класс ТС по типу</summary>
	public enum VehicleClass
	{
		///<summary>Мотоцикл</summary>
		Motorcycle,
		///<summary>Легковые автомобили</summary>
		Car,
		///<summary>Малогабаритные грузовики</summary>
		SmallTruck,
		///<summary>Автобусы</summary>
		Bus,
		///<summary>Большегрузные грузовики</summary>
		LargeTruck
	}
}
