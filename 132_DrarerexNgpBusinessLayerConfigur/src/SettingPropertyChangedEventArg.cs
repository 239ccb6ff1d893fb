/*
 * Event data carrying the name of one changed setting property, fixed at construction and exposed
 * read-only.
 */
using System;

namespace Drarerex.Ngp.BusinessLayer.Configuration
{
  /// <summary>
  /// Настройка изменена
  /// </summary>
  public class SettingPropertyChangedEventArg : EventArgs
  {
    private readonly String _propertyName;

    public SettingPropertyChangedEventArg(String propertyName)
    {
      _propertyName = propertyName;
    }

    public String PropertyName
    {
      get { return _propertyName; }
    }
  }
}
