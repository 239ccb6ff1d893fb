using System;
using System.Collections.Generic;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Global;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Model.Folder;

namespace DRAREREX.BusinessLayer.Contracts.Folder
{
	/// <summary>
	/// Предоставляет объекты и операции с ними для работы с иерархической структурой папок
	/// </summary>
	public interface IGroupManagerAdapter : IDisposable
	{
		IDomain Domain { get; }
		void InitCameras();
		/// <summary>
		/// Blocks until the camera cache started by InitCameras has been filled.
		/// </summary>
		void WaitForCameraCacheInit();
		IFolder GetRootFolder();

		/// <summary>
		/// Получить корневую группу
		/// </summary>
		/// <returns>Корневая группа</returns>
		Group GetRootGroup();

		/// <summary>
		/// Проверяет существует ли папка с таким id
		/// </summary>
		bool IsObjectExists(Guid id);

		/// <summary>
		/// Получить группу по Id.
		/// Может быть удобна при добавление групп/камер.
		/// Представляет защиту от нахождения группы в коллекции, где группы еще нет.
		/// </summary>
		Group GetGroupBy(Guid id);

		/// <summary>
		/// Создание новой группы. Попробует назначить группе иерархическое имя и добавит в родительскую группу.
		/// </summary>
		Group CreateGroup(string name);

		/// <summary>
		/// Возвращает список всех групп
		/// </summary>
		IList<Group> GetAllGroups();
		/// <summary>
		/// These lookups return the direct folders, subgroups, parent and cameras of the given
		/// group.
		/// </summary>
		IEnumerable<IFolder> GetFoldersFor(Group group);
		IEnumerable<Group> GetGroupsFor(Group group);
		Group GetParentGroup(Group group);
		IEnumerable<ICameraAdapter> GetCamerasFor(Group group);
		event EventHandler<GroupChangesArgs> ConfigurationChanged;
		void AddGroup(Group parent, Group child);
		/// <summary>
		/// Cameras are added to the given parent group as one batch.
		/// </summary>
		void AddCameraRange(Group parent, ICamera[] newCameraList);
		void UpdateGroup(Group group);
		/// <summary>
		/// The camera list of the group is replaced by the given array.
		/// </summary>
		void UpdateCameraRange(Group parent, ICamera[] newCameraList);
		void RemoveGroup(Group group);

		#region Transaction

		/// <summary>
		/// Each returns a bool telling whether the step succeeded; changes made between Begin and
		/// Commit are undone by Rollback.
		/// </summary>
		bool BeginTransaction();
		bool CommitTransaction();
		bool RollbackTransaction();

		#endregion
	}
}
