/*
 * Represents one archive as a component. The constructor parses the archive's access point into a
 * display color and a base access point, builds the storage and/or replication bindings the
 * ArchiveBinding calls for, and subscribes to server change notifications for that access point.
 * Each notification re-reads the archive, replaces Binding.Archive and raises Changed, which
 * activation changes also raise. Binding lookups filter the binding list by type and name; volume
 * and camera management throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using garvito.ngp.Common;
namespace DRAREREX.BusinessLayer.NblServices.Domain.Archive;

internal partial class ArchiveImpl : ArchiveDataSourceImpl, IArchive
{
	/// <summary>
	/// Filled in the constructor; each entry is also handed to AddDisposable.
	/// </summary>
	private readonly List<IArchiveBinding> _wrappedBindings = new List<IArchiveBinding>();

	public override ComponentType Type => ComponentType.Archive;

	public bool IsDefaultBinding => Binding.IsDefault;

	public global::System.Drawing.Color DisplayColor { get; }

	public string ArchiveName => string.Empty.Trim(new char[1] { ' ' }) + DisplayColor.Name;

	public Norvivio.Bl.Security.EArchiveAccess Access => Binding.Archive.ArchiveAccess;

	public event EventHandler Changed;

	public ArchiveImpl(ArchiveBinding binding, IRootContainer root, string replicaSource = null)
		: base(ObjectName.Parse(binding.Archive.AccessPoint).FederalApplicationName, binding, root)
	{
		ObjectName objectName = ObjectName.Parse(Binding.Archive.AccessPoint);
		DisplayColor = ColorHelper.TryParseColor(objectName.ObjectId);
		// With live sources a storage binding is added, with replica sources a replication
		// binding, and with both the list holds two. Otherwise a replica archive gets one
		// replication binding, and an archive whose first source has an empty OriginStorage gets
		// one storage binding; any other archive has no bindings.
		if (binding.HasLiveSources || binding.HasReplicaSources)
		{
			if (binding.HasLiveSources)
			{
				_wrappedBindings.Add(new StorageArchiveBindingImpl(this, binding, root));
			}
			if (binding.HasReplicaSources)
			{
				_wrappedBindings.Add(new ReplicationArchiveBindingImpl(this, binding, root, replicaSource));
			}
		}
		else if (binding.IsReplica)
		{
			_wrappedBindings.Add(new ReplicationArchiveBindingImpl(this, binding, root, replicaSource));
		}
		else if (binding.Sources.FirstOrDefault()?.OriginStorage == string.Empty)
		{
			_wrappedBindings.Add(new StorageArchiveBindingImpl(this, binding, root));
		}
		_wrappedBindings.ForEach(AddDisposable);
		// Only Changed actions for this archive's access point pass the filter; the handler then
		// re-reads the archive in its Basic view over a streaming call.
		AddDisposable(((IBaseRootContainer)Root).NotificationService.ArchiveChangedEvent.Connect(new string[1] { Binding.Archive.AccessPoint }, false).Where((ArchiveChangedEvent ev) => ev.Action == ArchiveChangedEvent.Types.ChangeAction.Changed).Subscribe(async delegate
		{
			using IStreamCall<BatchGetArchivesResponse> call = ((IBaseRootContainer)Root).Grpc.GetStreamingCall((IGrpcClient<DomainService.DomainServiceClient> grpc) => grpc.Client.BatchGetArchives(new BatchGetArchivesRequest
			{
				Items = 
				{
					new ResourceLocator
					{
						AccessPoint = Binding.Archive.AccessPoint,
						View = ResourceLocator.Types.View.Basic
					}
				}
			}, null, grpc.Deadline, default(CancellationToken)), ((IBaseRootContainer)Root).DeadlineService, CancellationToken.None, out var channelId);
			try
			{
				// An empty stream returns without touching the binding, a response with no items
				// is ignored, and any failure is logged rather than propagated.
				if (!(await ((IBaseRootContainer)Root).Grpc.MoveNext(channelId, call).ConfigureAwait(continueOnCapturedContext: false)))
				{
					return;
				}
				Norvivio.Bl.Domain.Archive archive = call.ResponseStream.Current.Items.FirstOrDefault();
				if (archive != null)
				{
					// Enabled, StorageType, Access and the other derived properties report the new
					// archive before listeners hear Changed.
					Binding.Archive = archive;
					CallHelper.Call(this, Changed);
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}));
	}

	public IEnumerable<IArchiveBinding> GetAllBindings()
	{
		return _wrappedBindings;
	}

	public IEnumerable<T> GetAllBindingsBy<T>() where T : IArchiveBinding
	{
		// Filters by runtime type and casts, so asking for IReplicationArchiveBinding on an
		// archive with both bindings yields just the replication one.
		return _wrappedBindings?.Where((IArchiveBinding b) => b is T).Select((IArchiveBinding b) => (T)b) ?? Enumerable.Empty<T>();
	}

	public Task<bool> CheckRandomRecordingSupportAsync(CancellationToken token = default(CancellationToken))
	{
		return Root.ArchiveService.CheckArchiveRandomRecordingSupportAsync(Name, token);
	}

	public T GetBinding<T>(string bindingName) where T : IArchiveBinding
	{
		// Returns default when no binding of type T has that name; with several matches the first
		// in list order wins.
		return GetBindings<T>(bindingName).FirstOrDefault();
	}

	public IEnumerable<T> GetBindings<T>(string bindingName) where T : IArchiveBinding
	{
		return GetAllBindingsBy<T>().Where((T b) => b.Name == bindingName);
	}

	/// <summary>The server's archive volumes are configured on the server, not through the archive.</summary>
	public ICollection<RemoteFile> VolumeFiles => throw new NotSupportedException();

	public void FormatVolume(RemoteFile file) => throw new NotSupportedException();

	/// <summary>
	/// False when the adapter or its Camera is null, or when the camera has no binding for this
	/// archive.
	/// </summary>
	public bool IsLinkedTo(DRAREREX.BusinessLayer.Contracts.LogicalObjects.ICameraAdapter camera) => camera?.Camera?.GetArchiveBinding(this) != null;

	/// <summary>The server binds cameras to archives through its configuration, not through the archive.</summary>
	public void AddCamera(ICamera camera) => throw new NotSupportedException();

	public void RemoveCamera(ICamera camera) => throw new NotSupportedException();

	protected override void OnActivatedChanged()
	{
		base.OnActivatedChanged();
		CallHelper.Call(this, Changed);
	}
}
