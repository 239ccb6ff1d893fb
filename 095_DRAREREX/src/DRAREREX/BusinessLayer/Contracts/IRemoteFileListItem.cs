/*
 * A remote file list item with name, extension, path and size, all as strings, that notifies of
 * property changes.
 */
using System.ComponentModel;

namespace DRAREREX.BusinessLayer.Contracts
{
	public interface IRemoteFileListItem : INotifyPropertyChanged	
	{
		string FileName { get; }
		string Extension { get; }
		string FilePath { get; }
		string SizeBytes { get; }
	}
}
