/*
 * Identifies a cell by camera row index and archive column index, with (-1, -1) serving as the
 * Empty location.
 */
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
  public struct CrossMappingCellLocation
  {
    #region fields

    /// <summary>
    /// The private constructor takes the camera row first; default(CrossMappingCellLocation) has
    /// both indices 0 and is therefore not Empty.
    /// </summary>
    private static readonly CrossMappingCellLocation _empty = new CrossMappingCellLocation(-1, -1);

    public readonly int ArchiveColumnIndex;
    public readonly int CameraRowIndex;

    #endregion

    #region ctor

    /// <param name="cameraRowIndex">Row index in the camera mapping part.</param>
    /// <param name="archiveColumnIndex">Column index in the archive mapping part.</param>
    private CrossMappingCellLocation(int cameraRowIndex, int archiveColumnIndex)
    {
      CameraRowIndex = cameraRowIndex;
      ArchiveColumnIndex = archiveColumnIndex;
    }
    #endregion

    #region props

    public static CrossMappingCellLocation Empty
    {
      get
      {
        return _empty;
      }
    }

    public bool IsEmpty
    {
      get
      {
        // Struct Equals compares both index fields by value, so any location built from (-1, -1)
        // counts as empty.
        return Equals(Empty);
      }
    }
    #endregion

    #region funcs

    /// <summary>
    /// Only the pair (-1, -1) skips validation and yields a value equal to Empty. Any other pair
    /// needs both indices in 0 to int.MaxValue, so (3, -1) is rejected by the guard.
    /// </summary>
    public static CrossMappingCellLocation CreateSpecifiedCellIndex(int cameraRowIndex, int archiveColumnIndex)
    {
      if (cameraRowIndex != -1 || archiveColumnIndex != -1)
      {
        Guard.ArgumentInRangeInclusive(cameraRowIndex, "cameraRowIndex", 0, int.MaxValue);
        Guard.ArgumentInRangeInclusive(archiveColumnIndex, "archiveColumnIndex", 0, int.MaxValue);
      }
      return new CrossMappingCellLocation(cameraRowIndex, archiveColumnIndex);
    }
    #endregion
  }
}
