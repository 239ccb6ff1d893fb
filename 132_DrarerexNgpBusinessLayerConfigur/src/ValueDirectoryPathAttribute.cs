using System;

namespace Drarerex.Ngp.BusinessLayer.Configuration
{
  /// <summary>
  /// Marker with no state; only its presence on a member carries meaning.
  /// </summary>
  public class ValueDirectoryPathAttribute : Attribute
  {
    //Определяет, что тип valueStore используется в качестве пути к каталогу
    public ValueDirectoryPathAttribute()
    {

    }
  }
}
