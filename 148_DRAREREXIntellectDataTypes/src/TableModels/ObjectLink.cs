namespace DRAREREX.Intellect.DataTypes.TableModels
{
    public class ObjectLink
    {
        /// <summary>
        /// Тип объекта
        /// </summary>
        public string objectType { get; set; }
        /// <summary>
        /// Идентификатор связи
        /// </summary>
        public string LinkId { get; set; }
        /// <summary>
        /// Идентификатор объекта
        /// </summary>
        public string ObjId { get; set; }

        
    }
    
}
