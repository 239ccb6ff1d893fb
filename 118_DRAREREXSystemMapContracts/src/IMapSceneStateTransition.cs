/*
 * An internal empty class, not an interface, whose only member is a parameterless constructor.
 */
using DRAREREX.BusinessLayer.Contracts.Map;

namespace DRAREREX.System.Map.Contracts
{
    internal class IMapSceneStateTransition
	{
        #region Constructors

		public IMapSceneStateTransition()
		{}

        #endregion
	}
}
