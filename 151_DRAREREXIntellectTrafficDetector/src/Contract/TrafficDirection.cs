namespace DRAREREX.Intellect.TrafficDetectorDataSource.Contract
{
	///<summary>Направление ТС</summary>
	public enum TrafficDirection
	{
		///<summary>В камеру</summary>
		ToCamera,
		///<summary>От камеры</summary>
		FromCamera
	}
}
