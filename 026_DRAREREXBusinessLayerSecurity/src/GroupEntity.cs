/*
 * Wraps a folder as a secured entity of the Folder device type. The base gets the folder's id, and
 * the parent id is copied once when the object is built. Display values are read from the folder
 * on every access, so renames show through.
 */
using Google.Protobuf.WellKnownTypes;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.Security;

namespace DRAREREX.BusinessLayer.Security
{
	/// <summary>
	/// Описание группы или папки
	/// </summary>
	public sealed class GroupEntity
        :  BaseSecuredEntity
    {
		private readonly IFolder _folder;

		public GroupEntity(IFolder folder)
			:base(folder.Id, Contracts.Security.DeviceType.Folder)
		{
			_folder = folder;
			// Reads Parent.Value without a check, so the folder passed in must already have a
			// parent.
			Parent = folder.Parent.Value.Id;
		}

		public override string DisplayIdWithName => _folder.DisplayIdWithName;
		public override Framework.Utility.DisplayId  DisplayId 
		{
			get => _folder.DisplayId;
			// The setter discards assigned values, so the display id always comes from the folder.
			set {}
        }
		public override string DisplayName 
		{
			get => _folder.DisplayName;
			// Assignments are ignored here as well, which keeps the display name in step with the
			// folder.
			set {}
        }
	}
}
