using System;

namespace DRAREREX.Intellect.WorkTimeManagement.Models
{
   /// <summary>
   /// One scan at a pass point, with its direction; Scantime may be null.
   /// </summary>
   public class ReportByInAndOut
    {
       /// <summary>
        /// Код персоны
        /// </summary>
       public string PersonID { get; set; }

       /// <summary>
       /// Имя помещения
       /// </summary>
       public string RegionName { get; set; }

       /// <summary>
       /// Имя точки прохода
       /// </summary>
       public string PassPoint { get; set; }

       /// <summary>
       /// Направление прохода
       /// </summary>
       public string DirectionPass { get; set; }
       
       /// <summary>
       /// Cобытие
       /// </summary>
       public DateTime? Scantime { get; set; }
    }
}
