/*
 * Contract exposing a folder and its domain, with an event for folder-structure changes.
 */
using System;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Contracts.Folder
{
	public interface IFolderManager : IDisposable
	{
		IFolder Folder { get; }
		IDomain Domain { get; }
		event EventHandler FolderStructureChanged;
	}
}
