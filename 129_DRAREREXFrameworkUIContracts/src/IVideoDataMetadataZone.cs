/*
 * Describes a zone as a list of floating-point points plus a type name.
 */
using System.Collections.Generic;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts
{
  public interface IVideoDataMetadataZone
  {
    #region props

    IList<PointF> Points { get; }

    string TypeName { get; }
    #endregion
  }
}
