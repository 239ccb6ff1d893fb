/*
 * Pairs one camera with one archive, both required at construction. It also holds a changeable
 * Binding whose setter notifies listeners through the base class, and Uid is read straight from
 * the camera.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.System.Configuration.Controllers.Archives
{
  public class CameraToArchiveBinding : BaseNotifyPropertyChanged
  {
    #region CameraArchiveReplication members

    private IArchiveContextUnitTypeDescriptor _binding;

    #endregion

    #region Constructors

    public CameraToArchiveBinding(IVideoSourceUnitTypeDescriptor camera, IArchiveUnitTypeDescriptor archive)
    {
      Camera  = Guard.ArgumentNotNull(camera,  nameof(camera));
      Archive = Guard.ArgumentNotNull(archive, nameof(archive));
    }

    #endregion

    /// <summary>
    /// Uid камеры
    /// </summary>
    public string Uid => Camera.Uid;

    /// <summary>
    /// Камера
    /// </summary>
    public IVideoSourceUnitTypeDescriptor Camera { get; }

    /// <summary>
    /// Архив
    /// </summary>
    public IArchiveUnitTypeDescriptor Archive { get; private set; }

    /// <summary>
    /// Состояние отличает активные архивы (привязка к камерам) и резервные
    /// </summary>
    public IArchiveContextUnitTypeDescriptor Binding
    {
      get { return _binding; }
      // Goes through SetAndRaise of the notifying base class, not a plain field write, so objects
      // bound to this one can learn that Binding changed.
      set { SetAndRaise(ref _binding, value); }
    }
  }
}
