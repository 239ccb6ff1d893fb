namespace DRAREREX.Intellect.DataTypes.TableModels
{
    public class ShortObjectLink
    {
        /// <summary>
        /// Тип объекта
        /// </summary>
        public string objectType { get; set; }
        /// <summary>
        /// Идентификатор связи
        /// </summary>
        public string LinkId { get; set; }
    }
}
