using System;

namespace Drarerex.Ngp.BusinessLayer.Configuration
{
  /// <summary>
  /// Marker with no state; only its presence on a member carries meaning.
  /// </summary>
  public class ValueFilePathAttribute : Attribute
  {
    //Определяет, что тип valueStore используется в качестве пути к файлу
    public ValueFilePathAttribute()
    {

    }
  }
}
