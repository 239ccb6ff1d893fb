/*
 * Base class for components whose activated flag is fed by the root's ObjectActivatedService. The
 * constructor derives the qualified object name and node name from the identity. It subscribes to
 * activation changes for the access point and keeps that subscription in a CompositeDisposable,
 * which subclasses extend through AddDisposable. Changes go through the IsActivated setter, which
 * raises IsActivatedChanged only on a real change.
 */
using System;
using System.Reactive.Disposables;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using garvito.ngp.Common;

namespace DRAREREX.BusinessLayer.NblServices
{
  public abstract class BaseComponent : IBaseComponent
  {
    protected ILogger Log => Framework.BaseUtils.Logging.Log.WithContext(this);
    protected ObjectName QualifyObject { get; }
    private readonly CompositeDisposable _cleanup = new CompositeDisposable();
    private bool _isActivated;

    protected BaseComponent(string accessPoint, IRootContainer root, bool isActivated, IComponentIdentity identity)
    {
      // With an empty access point or a null root the constructor stops here, so Root, Identity,
      // QualifyObject and NodeName stay unset and no activation subscription exists.
      if (accessPoint.IsNullOrEmpty() || root == null)
        return;

      Root = root;
      Identity = identity;
      // Name reads Identity.Name, so Identity has to be assigned on the line above before parsing.
      QualifyObject = ObjectName.Parse(Name);
      NodeName = QualifyObject.ObjectParent;
      _isActivated = isActivated;
      _cleanup.Add(
        root.ObjectActivatedService.Watch(accessPoint, isActivated)
          .Subscribe((bool activated) =>
          {
            IsActivated = activated;
          }));

      if (NgpVersion.Is460Branch(root))
        IsActivated = isActivated;
    }

    public abstract ComponentType Type { get; }

    public abstract bool Enabled { get; }

    public ComponentState State => IsActivated ? ComponentState.Activated : ComponentState.Deactivated;

    public IRootContainer Root { get; }

    public IComponentIdentity Identity { get; protected set; }

    public event EventHandler IsActivatedChanged;

    public string NodeName { get; }
    public bool IsActivated
    {
      get { return _isActivated; }
      private set
      {
        if (_isActivated == value)
          return;

        _isActivated = value;
        OnActivatedChanged();
      }
    }

    public bool IsDisposed => _cleanup.IsDisposed;

    public string DisplayName => Identity.DisplayName;

    public DisplayId DisplayId => Identity.DisplayId;

    public string Name => Identity.Name;

    public string DisplayIdWithName => Identity.DisplayIdWithName;

    public virtual void Dispose()
    {
      if (IsDisposed)
        return;

      _cleanup.Dispose();
    }

    /// <summary>
    /// After disposal the item is neither stored nor disposed here, so the caller keeps
    /// responsibility for it.
    /// </summary>
    protected void AddDisposable(IDisposable disposable)
    {
      if (IsDisposed)
        return;

      _cleanup.Add(disposable);
    }

    protected virtual void OnActivatedChanged()
    {
      CallHelper.Call(this, IsActivatedChanged);
    }
  }
}
