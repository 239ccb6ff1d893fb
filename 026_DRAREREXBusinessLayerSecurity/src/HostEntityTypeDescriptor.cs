using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Security
{
	/// <summary>
	/// Groups server-level entity rows under a host; only hosts, cameras and video walls
	/// whose parent is this host are kept.
	/// </summary>
	public sealed class HostEntityTypeDescriptor : BaseEntityTypeDescriptor
	{
		private readonly IEntityPermission _entityPermission;

		#region Properties

		/// <summary>
		/// Gets reset access
		/// </summary>
		public ResetAccess Access => _entityPermission == null ? default(ResetAccess) : (ResetAccess)_entityPermission.Access.AccessValue;

		#endregion

		public HostEntityTypeDescriptor(IRole role, IEntityPermission entityPermission, bool isReadOnly)
			: base(false, role, isReadOnly)
		{
			_entityPermission = entityPermission;
		}

		public override string ToString() => Access.ToString();

		/// <summary>
		/// Filters specific properties
		/// </summary>
		/// <param name="property">Entity access property</param>
		/// <returns>True if it need to show property otherwise false</returns>
		protected override bool Filter(EntityAccessPropertyDescriptor property) =>
			property.DeviceType.In(DeviceType.Host, DeviceType.Camera, DeviceType.Videowall) && property.Parent == _entityPermission.EntityName;
	}
}
