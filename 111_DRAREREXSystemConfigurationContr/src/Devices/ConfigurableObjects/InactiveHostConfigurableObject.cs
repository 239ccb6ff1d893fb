/*
 * Represents a host as a tree entry known only by its name string, which serves as both business
 * object and display text. It can report the name of its enclosing domain and ask that domain to
 * remove the host by name.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;
using garvito.ngp.BusinessLayer;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
  public class InactiveHostConfigurableObject : BaseConfigurableObject<string>, IBaseHostConfigurableObject
  {
    #region Constructors

    public InactiveHostConfigurableObject(string businessObject, DisplayableObjectType displayableObjectType)
      : base(businessObject, string.Empty, businessObject, displayableObjectType)
    {
    }

    public InactiveHostConfigurableObject(string businessObject, DisplayableObjectType displayableObjectType,
      DRAREREX.Framework.UI.Utility.PropertyGridCustomization.IBaseObjectDescriptor baseObjectDescriptor)
      : base(businessObject, string.Empty, businessObject, displayableObjectType)
    {
      // This constructor differs from the first only in also setting the property-grid descriptor.
      this.Descriptor = baseObjectDescriptor;
    }

    #endregion

    /// <summary>
    /// The name of the enclosing domain, when the host stands under one.
    /// </summary>
    public string Domain => (GetParentOfType(DisplayableObjectType.Domain, false)?.BusinessObject as IDomain)?.Name;

    public void RemoveHostFromDomain(IBusinessLayerProvider businessLayerProvider)
    {
      // The provider is only checked for null; the removal itself goes through the domain.
      Guard.ArgumentNotNull(businessLayerProvider, "businessLayerProvider");
      // Only a Domain-type parent whose business object is an IDomain is asked to remove the host;
      // if the business object is not an IDomain, nothing is removed.
      var domain = this.GetParentOfType(DisplayableObjectType.Domain, false).BusinessObject as IDomain;
      if (domain != null)
      {
        domain.RemoveHostFromDomain(this.BusinessObject);
      }
    }
  }
}
