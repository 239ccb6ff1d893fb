/*
 * Keeps security objects in a DynamicData source cache keyed by Sid and mirrors each change into a
 * second dictionary keyed by name, so objects can be found either way. The constructor subscribes
 * to the cache's preview stream, which reports edits before they are applied, and updateStorage
 * adds, re-keys or drops name entries, checking each new name with the subclass's ValidateName.
 * Writes go through Edit, Remove or RemoveKeys; Lookup by Guid, Watch, Connect and CountChanged
 * read the cache, while name lookup, Exists, Values and enumeration read the name dictionary.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using System.Reactive.Linq;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Utility;


public abstract class SecurityObjectContainer<TObject> :
    ISecurityObjectContainer<TObject>, IConnectableCache<TObject, Guid>
    where TObject : class, ISecurityObject
{
    /// <summary>
    /// Names compare case-insensitively with invariant culture, so "Door1" and "DOOR1" are the same
    /// key.
    /// </summary>
    private readonly ConcurrentDictionary<string, TObject> _storage =
        new ConcurrentDictionary<string, TObject>(StringComparer.InvariantCultureIgnoreCase);

    protected SecurityObjectContainer()
    {
        Cache = new SourceCache<TObject, Guid>(o => o.Sid);
        // A null predicate previews every change; errors reported by the stream are only logged.
        Cache.Preview(null).Subscribe(
            updateStorage,
            ex => { Log.Error(ex, ""); });
    }

    protected SourceCache<TObject, Guid> Cache { get; }

    /// <summary>
    /// Returns null rather than throwing when no object has that name.
    /// </summary>
    public TObject Lookup(string name)
    {
        return _storage.TryGetValue(name, out var storedObject) ? storedObject : null;
    }

    public TObject Lookup(Guid key)
    {
        var optional = Cache.Lookup(key);
        return (!optional.HasValue) ? null : optional.Value;
    }

    public void Remove(IEnumerable<TObject> items)
    {
        Edit(updater => updater.Remove(items));
    }

    public void RemoveKeys(IEnumerable<Guid> keys)
    {
        Edit(updater => updater.RemoveKeys(keys));
    }

    public ICollection<TObject> Values
    {
        get
        {
            return _storage.Values;
        }
    }

    /// <summary>
    /// Turns a failed subclass check into an ArgumentException carrying the subclass's error text.
    /// </summary>
    private void ValidateName(string name)
    {
        if (!ValidateName(name, out var error))
        {
            Guard.ThrowException<ArgumentException>(error);
        }
    }

    public abstract bool ValidateName(string name, out string error);

    public bool Exists(string name)
    {
        return _storage.ContainsKey(name);
    }

    public IEnumerator<TObject> GetEnumerator()
    {
        return _storage.Values.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public IObservable<Change<TObject, Guid>> Watch(Guid key)
    {
        return Cache.Watch(key);
    }

    public virtual IObservable<IChangeSet<TObject, Guid>> Connect(Func<TObject, bool> predicate = null, bool suppressEmptyChangeSets = true)
    {
        return Cache.Connect(predicate);
    }

    public virtual IObservable<IChangeSet<TObject, Guid>> Preview(Func<TObject, bool> predicate = null)
    {
        return Cache.Preview(predicate);
    }

    public IObservable<int> CountChanged
    {
        get
        {
            return Cache.CountChanged;
        }
    }

    public void Edit(Action<ISourceUpdater<TObject, Guid>> updateAction)
    {
        Cache.Edit(updateAction);
    }

    private void updateStorage(IChangeSet<TObject, Guid> changes)
    {
        changes.ForEach(ch => updateStorage(ch));
    }

    private void updateStorage(Change<TObject, Guid> ch)
    {
        switch (ch.Reason)
        {
            case ChangeReason.Add:
                {
                    ValidateName(ch.Current.Name);
                    // TryAdd keeps whatever is already stored under an equal name, so a second
                    // object with a duplicate name is not indexed by name although the cache holds
                    // it under its Sid.
                    _storage.TryAdd(ch.Current.Name, ch.Current);
                }
                break;

            // A rename drops the old name entry first; the pair-based Remove succeeds only when
            // both the old name and the stored object match, and the object is then indexed under
            // its current name.
            case ChangeReason.Update:
                {
                    ((ICollection<KeyValuePair<string, TObject>>)_storage).Remove(
                        new KeyValuePair<string, TObject>(ch.Previous.Value.Name, ch.Previous.Value));
                    ValidateName(ch.Current.Name);
                    _storage.TryAdd(ch.Current.Name, ch.Current);
                }
                break;

            case ChangeReason.Remove:
                ((ICollection<KeyValuePair<string, TObject>>)_storage).Remove(
                    new KeyValuePair<string, TObject>(ch.Current.Name, ch.Current));
                break;
        }
    }
}
