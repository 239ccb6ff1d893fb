/*
 * Extension that saves an archive binding through its IPersistent implementation, writing only
 * when the object reports unsaved changes.
 */
using Drarerex.Ngp.BusinessLayer.Configuration;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;

namespace DRAREREX.BusinessLayer.Utility
{
	public static class ArchiveBindingExtensions
	{
		public static void Save(this IArchiveBinding binding)
		{
			var persistentObject = binding as IPersistent;
			if (persistentObject == null)
			{
				// A binding that does not implement IPersistent is reported through Guard, and
				// nothing is saved.
				Guard.LogAndFail("[ArchiveBindingExtensions] Instance of IArchiveBinding '{0}' can't be persisted through IPersistent interface.", binding);
				return;
			}

			if (persistentObject.IsModified)
				persistentObject.Save();
		}
	}
}
