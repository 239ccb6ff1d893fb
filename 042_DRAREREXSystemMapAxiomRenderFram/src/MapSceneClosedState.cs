namespace DRAREREX.System.Map.AxiomRenderFramework
{
	/// <summary>
	/// Представляет состояния карты в закрытой состоянии
	/// </summary>
	internal class MapSceneClosedState
	{
		public MapSceneClosedState() : base()
		{

		}
	}
}
