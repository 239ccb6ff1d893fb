using System;
using Drarerex.Ngp.BusinessLayer.Configuration;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// Creates a component of one kind on the server; CreateParameters are the settings the new
    /// component is built from (read before Create, changed, then used by it).
    /// </summary>
    public interface IConfigurableFactoryMethod
    {
        ISettings CreateParameters { get; }

        /// <summary>The display name the new component gets (older business-layer root).</summary>
        string Name { get; set; }

        void Create();

        /// <summary>
        /// As Create(); creationParameters is called for the component and for each one created
        /// with it, before they are started.
        /// </summary>
        void Create(ComponentCreationParameters creationParameters);
    }

    /// <summary>
    /// Lets the caller adjust a component being created (its display name, whether it starts
    /// enabled) and learn its uid.
    /// </summary>
    public delegate void ComponentCreationParameters(IComponentCreationParameters creationParameters);

    /// <summary>
    /// A component being created: Type is its interface (typeof(ICamera), ...).
    /// </summary>
    public interface IComponentCreationParameters
    {
        Type Type { get; }

        string Uid { get; }

        string DisplayName { get; set; }

        bool Enabled { get; set; }
    }
}
