/*
 * Wraps a remote GUI manager, obtained by a factory that resolves the shared database manager from
 * the container's root naming context, and forwards each role, user and config call to it through
 * Robust.ExecuteMethod. Each error handler rethrows the exception it gets to the caller. Each
 * call's result is captured in a local set inside the lambda, so the initial value is returned if
 * the action does not run. GetConfigRepository(string) caches one ConfigRepoNew wrapper per role
 * name, and the cache dictionary is shared under _lockThis.
 */
namespace GuiClient
{
  using System.Collections.Generic;

  using garvito.ngp.Application;
  using garvito.ngp.Common;

  using ConfigRepository =
      garvito.ru.InfraServer._New.ConfigRepository;

  using ConfigRepositoryOldestVersion =
      garvito.ru.InfraServer.ConfigRepository;
  using garvito.ru.InfraServer;

  /// <summary>
  /// Gui manager
  /// </summary>
  public class GuiManagerNew : GuiManager, Ch.Elca.Iiop.Idl.IIdlEntity
  {
    #region Guarded by _lockThis
    /// <summary>
    /// Cache of wrapped repositories keyed by role name; read and written only inside lock
    /// (_lockThis).
    /// </summary>
    private Dictionary<string, ConfigRepositoryOldestVersion> _repositories;
    #endregion

    private Robust<GuiManager> _guiManager;

    private object _lockThis = new object();

    private IContainer _container;
    
    public GuiManagerNew(IContainer container)
    {
      _container = container;
      _repositories = new Dictionary<string, ConfigRepositoryOldestVersion>();
      // Factory handed to Robust; each time it runs, it looks up the manager by name and asks it
      // for a fresh GuiManager.
      _guiManager = new Robust<GuiManager>(
          () =>
          {
            SharedDatabaseManager manager = _container.RootNamingContext.resolve_str("SharedDatabaseManagement/Manager") as SharedDatabaseManager;
            return manager.GetGuiManager();
          });
    }

    public void AddRoleToUser(string roleName, string userName)
    {
      _guiManager.ExecuteMethod(
        manager =>
        {
          manager.AddRoleToUser(roleName, userName);
        },
        e =>
        {
          throw e;
        });
    }

    public void CreateRole(string name)
    {
      _guiManager.ExecuteMethod(
        manager =>
        {
          manager.CreateRole(name);
        },
        e =>
        {
          throw e;
        });
    }

    public void DeleteRole(string name)
    {
      _guiManager.ExecuteMethod(
        manager =>
        {
          manager.DeleteRole(name);
        },
        e =>
        {
          throw e;
        });
    }

    public string[] EnumerateRoles()
    {
      // Starts as an empty array so the method never returns null when the action does not assign
      // result.
      string[] result = new string[0];
      _guiManager.ExecuteMethod(
        manager =>
        {
          result = manager.EnumerateRoles();
        },
        e =>
        {
          throw e;
        });

      return result;
    }

    public string[] EnumerateRolesForUser(string userName)
    {
      string[] result = new string[0];
      _guiManager.ExecuteMethod(
        manager =>
        {
          result = manager.EnumerateRolesForUser(userName);
        },
        e =>
        {
          throw e;
        });

      return result;
    }

    public string[] EnumerateUsersForRole(string roleName)
    {
      string[] result = new string[0];
      _guiManager.ExecuteMethod(
        manager =>
        {
          result = manager.EnumerateUsersForRole(roleName);
        },
        e =>
        {
          throw e;
        });

      return result;
    }

    public ConfigRepositoryOldestVersion GetConfigRepository(string roleName)
    {
      // Fast path: a role already cached is returned without any remote call.
      lock (_lockThis)
      {
        if (_repositories.ContainsKey(roleName))
          return _repositories[roleName];
      }
        
      ConfigRepositoryOldestVersion result = null;
      _guiManager.ExecuteMethod(
        manager =>
        {
          // The remote call runs outside the lock, so other threads are not blocked while it is in
          // flight, but two threads may both fetch a repository for the same role.
          ConfigRepository repo = manager.GetConfigRepository(roleName,0);
          
          lock (_lockThis)
          {
            // Re-checked under the lock because another thread may have stored this role during
            // the remote call; the first stored wrapper wins and the later fetched repo is
            // dropped, so every caller gets the same instance per role.
            if (_repositories.ContainsKey(roleName))
            {
              result = _repositories[roleName];
            }
            else
            {
              result = new ConfigRepoNew(_container, repo);
              _repositories.Add(roleName, result);
            }
          }
        },
        e =>
        {
          throw e;
        });

      return result;
    }

    /// <summary>
    /// The fake argument is ignored and 0 is always passed; this overload returns the remote
    /// repository directly and never caches it.
    /// </summary>
    public garvito.ru.InfraServer._New.ConfigRepository GetConfigRepository(string roleName, int fake)
    {
      garvito.ru.InfraServer._New.ConfigRepository result = null;
      _guiManager.ExecuteMethod(
        manager =>
        {
          result = manager.GetConfigRepository(roleName, 0);
        },
        e =>
        {
          throw e;
        });

      return result;
    }

    public void LoadUserConfig(string userName, string roleName, string layoutName, string objectName, out BlobIterator configDocument)
    {
      // An out parameter cannot be assigned inside a lambda, so the value is captured in this
      // local and copied to configDocument afterwards.
      BlobIterator itr = null;
      _guiManager.ExecuteMethod(
        manager =>
        {
          manager.LoadUserConfig(userName, roleName, layoutName, objectName, out itr);
        },
        e =>
        {
          throw e;
        });

      configDocument = itr;
    }

    public void RemoveRoleFromUser(string roleName, string userName)
    {
      _guiManager.ExecuteMethod(
        manager =>
        {
          manager.RemoveRoleFromUser(roleName, userName);
        },
        e =>
        {
          throw e;
        });
    }

    public void SaveUserConfig(string userName, string roleName, string layoutName, string objectName, BlobIterator configDocument)
    {
      _guiManager.ExecuteMethod(
        manager =>
        {
          manager.SaveUserConfig(userName, roleName, layoutName, objectName, configDocument);
        },
        e =>
        {
          throw e;
        });
    }
  }
}
