/*
 * Describes one replication link between a source and a replica archive. The constructor checks
 * both arguments, keeps the replica's replication bindings whose source archive name matches the
 * source, collects the cameras those bindings reference, and takes the replication mode from the
 * first such binding. Values are fixed after construction, and equality compares them field by
 * field, with cameras compared regardless of order.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;
using System;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;

namespace DRAREREX.System.Configuration.Controllers.Archives
{
  /// <remarks>
  ///   Объект толко для чтения (параметры конструктора проверяются при вызове)
  /// </remarks>
  public class ArchiveReplica : IEquatable<ArchiveReplica>
  {
    #region Construction

    public ArchiveReplica(IReplicationSource source, IArchive replica)
    {
      Source = Guard.ArgumentNotNull(source, nameof(source));
      Replica = Guard.ArgumentNotNull(replica, nameof(replica));

      // The query is lazy: both the camera list and the mode lookup below run it again.
      var bindings = replica.GetAllBindingsBy<IReplicationArchiveBinding>().Where(item => item.SourceArchiveName == Source.Name);
      ReplicationCameras = bindings
        .SelectMany(source.GetSourceComponentBy)
        .OfType<ICamera>()
        .ToArray();

      var replicationArchiveBinding = bindings.FirstOrDefault();
      // Only the first matching binding decides the mode. A Reserve write mode gives OnDemand, any
      // other write mode gives Always, and no binding or an empty source archive name gives None.
      ReplicationMode = replicationArchiveBinding != null && !string.IsNullOrEmpty(replicationArchiveBinding.SourceArchiveName)
        ? (replicationArchiveBinding.WriteMode == ArchiveWriteMode.Reserve
          ? ArchiveReplicationMode.OnDemand // the older ReplicationWithReserve
          : ArchiveReplicationMode.Always) // the older ReplicationOnly
        : ArchiveReplicationMode.None;
    }

    #endregion

    public ArchiveReplicationMode ReplicationMode { get; private set; }

    public IReplicationSource Source { get; private set; }

    public IArchive Replica { get; private set; }

    public ICamera[] ReplicationCameras { get; private set; }

    public Norvivio.Bl.Tz.TimeZone TimeZone { get; private set; }

    #region IEquatable impl

    public override bool Equals(object other) => Equals(other as ArchiveReplica);

    /// <summary>
    /// The same instance gives true without comparing fields, and null gives false.
    /// </summary>
    public bool Equals(ArchiveReplica x) => x == this || (x != null &&
      x.Source == Source &&
      x.Replica == Replica &&
      x.ReplicationMode == ReplicationMode &&
      CollectionHelper.CollectionEqualsWithoutOrder(x.ReplicationCameras, ReplicationCameras) &&
      Equals(x.TimeZone, TimeZone));

    /// <summary>
    /// Hashes only Source, Replica and ReplicationMode. These are a subset of what Equals compares,
    /// so equal replicas still get equal hashes.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = Source?.GetHashCode() ?? 0;
        hash = (hash * 397) ^ (Replica?.GetHashCode() ?? 0);
        return (hash * 397) ^ ReplicationMode.GetHashCode();
      }
    }

    #endregion
  }
}
