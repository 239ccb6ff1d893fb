/*
 * Implements IBusinessObjectCreationCustomizer with two virtual methods that do nothing, so a
 * subclass overrides only the creation hook it needs.
 */
namespace DRAREREX.BusinessLayer.NGP
{
	using DRAREREX.BusinessLayer.Contracts;
	using garvito.ngp.BusinessLayer;

	public class BusinessObjectCreationCustomizer : IBusinessObjectCreationCustomizer
	{
		public virtual void CreateStartedComponentWithDisplayId(IComponentCreationParameters creationParameters)
		{
		}

		public virtual void CreateStoppedComponentWithDisplayId(IComponentCreationParameters creationParameters)
		{
		}
	}
}
