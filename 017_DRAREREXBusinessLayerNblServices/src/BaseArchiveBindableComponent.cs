/*
 * Turns a component's archive bindings into archive objects the first time Archives is read, and
 * raises ArchiveChanged whenever any of those archives reports a change. Bindings whose archive
 * storage type is Replica get no archive object. For bindings linked to replicas, the origin
 * storage is looked up and handed to the archive.
 */
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.NblServices.Domain.Archive;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.NblServices
{
  abstract class BaseArchiveBindableComponent : BaseComponent
  {
    private readonly Lazy<List<ArchiveImpl>> _archives;

    protected BaseArchiveBindableComponent(string accessPoint, IRootContainer root,
      bool isActivated, IComponentIdentity identity)
      : base(accessPoint, root, isActivated, identity)
    {
      _archives = new Lazy<List<ArchiveImpl>>(() => Bindings
        .Where(b => b.Archive.StorageType != EStorageType.Replica)
        .Select(binding =>
        {
          // Only bindings that have replica sources or are marked replica get an origin; the
          // others pass null.
          var replicaSource = isReplica(binding) ? getReplicaSource(binding) : null;
          var archive = new ArchiveImpl(binding, Root, replicaSource);
          archive.Changed += (
            (_, _) => OnArchiveChanged());

          AddDisposable(archive);
          return archive;
        })
        .ToList());
    }

    protected abstract IList<ArchiveBinding> Bindings { get; }

    private bool isReplica(ArchiveBinding binding) => binding.HasReplicaSources || binding.IsReplica;

    private string getReplicaSource(ArchiveBinding binding)
    {
      if (!isReplica(binding))
      {
        return null;
      }

      // Lookup order: the binding's own OriginStorage; else the first source's OriginStorage; else
      // the Storage of the first non-replica binding that has a source whose AccessPoint equals
      // that first source's OriginStorageSource, or null if none matches. Sources must hold at
      // least one item here, because First throws on an empty sequence.
      var result = !binding.OriginStorage.IsNullOrEmpty()
        ? binding.OriginStorage
        : binding.Sources.First() switch
      {
        var source when !source.OriginStorage.IsNullOrEmpty() => source.OriginStorage,
        var source =>
          Bindings
            .Where(b => !isReplica(b))
            .FirstOrDefault(b => b.Sources.Any(s => s.AccessPoint == source.OriginStorageSource))
            ?.Storage,
      };

      return result;
    }

    public IEnumerable<IArchive> Archives => _archives.Value;

    public event EventHandler ArchiveChanged;

    public override void Dispose()
    {
      base.Dispose();
      // The IsValueCreated check avoids building archives only to clear them.
      if (_archives.IsValueCreated)
      {
        _archives.Value.Clear();
      }
    }

    protected void OnArchiveChanged()
    {
      CallHelper.Call(this, ArchiveChanged);
    }
  }
}
