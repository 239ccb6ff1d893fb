/*
 * A Guid-keyed connectable cache of security objects that can also be looked up and tested by
 * name. ValidateName reports an unusable name through its bool result and an error message.
 */
using DynamicData;
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Security;

namespace DRAREREX.BusinessLayer.Contracts
{
    public interface ISecurityObjectContainer<TObject> : IEnumerable<TObject>, IConnectableCache<TObject, Guid>
        where TObject:class, ISecurityObject
    {
        ICollection<TObject> Values { get; }
        TObject Lookup(string objectName);
        TObject Lookup(Guid key);
        bool Exists(string objectName);

        void Remove(IEnumerable<TObject> items);
        void RemoveKeys(IEnumerable<Guid> keys);
        bool ValidateName(string name, out string error);
    }
}
