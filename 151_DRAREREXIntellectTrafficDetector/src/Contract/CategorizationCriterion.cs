namespace DRAREREX.Intellect.TrafficDetectorDataSource.Contract
{
	///<summary>Критерий классификации транспортных средств</summary>
	public enum CategorizationCriterion
	{
		///<summary>По габаритам</summary>
		ByVehicleSize,
		///<summary>По типу</summary>
		ByVehicleClass
	}
}
