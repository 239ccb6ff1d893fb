/*
 * Attribute carrying one boolean that is given at construction and exposed read-only through
 * NeedEquipmentRestart.
 */
using System;

namespace Drarerex.Ngp.BusinessLayer.Configuration
{
  public class NeedEquipmentRestartAttribute : Attribute
  {
    private readonly Boolean _needEquipmentRestart;

    public NeedEquipmentRestartAttribute(Boolean needEquipmentRestart)
    {
      _needEquipmentRestart = needEquipmentRestart;
    }

    public Boolean NeedEquipmentRestart
    {
      get { return _needEquipmentRestart; }
    }
  }
}
