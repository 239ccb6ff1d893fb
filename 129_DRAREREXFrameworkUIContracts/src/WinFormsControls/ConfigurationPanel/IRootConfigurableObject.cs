/*
 * Declares the top node of the configuration tree. It offers uid lookups scoped to a given parent
 * and a cache that objects are added to and removed from. Connect streams its displayable change
 * sets.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    using System.Collections.Generic;

    public interface IRootConfigurableObject : IConfigurableObject
    {
        IConfigurableObject GetItemByUid(IConfigurableObject parent, string unitUid);

        IEnumerable<IConfigurableObject> GetItemCollectionByUid(IConfigurableObject parent, string unitUid);
        
        bool AddToCache(IConfigurableObject configurableObject);

        void RemoveFromCache(IConfigurableObject configurableObject);

        System.IObservable<IDisplayableObjectChangeSet> Connect();
    }
}
