/*
 * Contract holding a settable sequence of user comments, a Clear operation and an event raised
 * when the comments change.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.Framework.UI.Contracts
{
  public interface IVideoDataUserComments
  {
    #region props

    IEnumerable<UserComment> UserComments { get; set; }
    #endregion

    #region funcs

    void Clear();
    #endregion

    #region events

    event EventHandler UserCommentsChanged;
    #endregion
    
  }
}
