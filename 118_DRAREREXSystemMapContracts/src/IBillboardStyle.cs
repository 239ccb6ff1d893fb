/*
 * Contract that picks a material name for a given billboard scene entity.
 */
namespace DRAREREX.System.Map.Contracts
{
	using Entities;

	public interface IBillboardStyle
	{
		string GetMaterialName(ISceneEntity billboard);
	}
}
