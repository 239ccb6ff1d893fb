/*
 * RoleProvider holds roles in a container and watches its Cache for additions, updates and
 * removals. On each change it points each role's Supervisor and SupervisorForExport at the roles
 * whose keys match SupervisorId and SupervisorForExportId. The constructor sets up one cache
 * subscription for each link, and ValidateName checks a proposed name against the container.
 */
using System;
using System.Linq;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Security
{
	public class RoleProvider : SecurityObjectContainer<IRole>, IRoleProvider
	{
		#region Constructors

		internal RoleProvider()
		{
			// Both links are wired at construction and each uses its own connection and grouping.
			lookupAndSetSupervisorRef();
			lookupAndSetSupervisorForExportRef();
		}

		#endregion

		#region Public methods

		public override bool ValidateName(string name, out string error)
		{
			// Only an exact empty string is rejected here. A name for which Exists is true gets a
			// formatted error that names it.
			if (name == String.Empty)
			{
				error = StringResources.RoleProvider_RoleNameIsEmpty;
				return false;
			}
			if (Exists(name))
			{
				error = StringResources.RoleProvider_RoleAlreadyExistsFormat(name);
				return false;
			}
			error = String.Empty;
			return true;
		}

		#endregion
		
		#region Private methods

		void lookupAndSetSupervisorRef()
		{
			// The grouping keeps, for each SupervisorId, the roles that point to it, so a role's
			// children can be found by the role's own key.
			var connection = Cache.Connect();
			var groupedBySupervisor = connection.Group(o => o.SupervisorId).AsObservableCache();
			connection.Subscribe(changes => 
			{
				// Захватываем снимок состояния во избежании рассогласования 
				// irole.Supervisor.SupervisorId with SupervisorIdcс
				var changesByGroup = changes.GroupBy(c => c.Current.SupervisorId).ToArray();
				
				foreach (var changesOfGroup in changesByGroup)
				{
					var groupKey = changesOfGroup.Key;
					var supervisorRole = Lookup(groupKey); // Ищем роль-Супервизор которая может быть в этой же коллекции или добавится позднее 
						
					foreach (var change in changesOfGroup)
					{
						((Role)change.Current).Supervisor = supervisorRole;
						// For example, role B, whose SupervisorId is A's key, arrives before A, so
						// Lookup finds nothing for B. When A is added later, the group under A's
						// key holds B, and B.Supervisor is set to A.
						switch (change.Reason)
						{
						case ChangeReason.Add:
						case ChangeReason.Update:
							var options = groupedBySupervisor.Lookup(change.Key);
							if (options.HasValue)
							{
								options.Value.Cache.Items.ForEach(x => ((Role)x).Supervisor = change.Current);
							}
							break;
						// The children are found by scanning the container. Their references
						// become null rather than pointing at another role.
						case ChangeReason.Remove:
							// Сбрасываем всем дочерним ролям
							this.Where(item => item.SupervisorId == change.Key).ForEach(x => ((Role)x).Supervisor = null);
							break;
						}
					}
				}
			});
		}
		
		void lookupAndSetSupervisorForExportRef()
		{
			// This follows the same scheme as lookupAndSetSupervisorRef, but it is keyed on
			// SupervisorForExportId and writes SupervisorForExport.
			var connection = Cache.Connect();
			var groupedBySupervisor = connection.Group(o => o.SupervisorForExportId).AsObservableCache();
			connection.Subscribe(changes => 
			{
				// Захватываем снимок состояния во избежании рассогласования 
				// irole.Supervisor.SupervisorId with SupervisorIdcс
				var changesByGroup = changes.GroupBy(c => c.Current.SupervisorForExportId).ToArray();
				
				foreach (var changesOfGroup in changesByGroup)
				{
					var groupKey = changesOfGroup.Key;
					var supervisorRole = Lookup(groupKey); // Ищем роль-Супервизор которая может быть в этой же коллекции или добавится позднее 
						
					foreach (var change in changesOfGroup)
					{
						((Role)change.Current).SupervisorForExport = supervisorRole;
						switch (change.Reason)
						{
						case ChangeReason.Add:
						case ChangeReason.Update:
							var options = groupedBySupervisor.Lookup(change.Key);
							if (options.HasValue)
							{
								options.Value.Cache.Items.ForEach(x => ((Role)x).SupervisorForExport = change.Current);
							}
							break;
						case ChangeReason.Remove:
							// Сбрасываем всем дочерним ролям
							this.Where(item => item.SupervisorForExportId == change.Key).ForEach(x => ((Role)x).SupervisorForExport = null);
							break;
						}
					}
				}
			});
		}

		#endregion
	}
}
