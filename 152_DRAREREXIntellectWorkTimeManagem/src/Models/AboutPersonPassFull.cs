using System;

namespace DRAREREX.Intellect.WorkTimeManagement.Models
{
  /// <summary>
  /// One enter or exit event of a person in a zone; IsExitEnter may be null.
  /// </summary>
  public class AboutPersonPassFull
    {
      /// <summary>
      /// Код персоны
      /// </summary>
      public string PersonID { get; set; }
      /// <summary>
      /// Тип прохода
      /// </summary>
      public bool? IsExitEnter { get; set; }
      /// <summary>
      /// Время прихода
      /// </summary>
      public DateTime HasCome { get; set; }
      /// <summary>
      /// Время ухода
      /// </summary>
      public DateTime? HasLeft { get; set; }
      /// <summary>
      /// Зона доступа
      /// </summary>
      public string Region { get; set; }
    }
}
