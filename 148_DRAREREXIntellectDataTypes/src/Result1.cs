namespace DRAREREX.Intellect.DataTypes
{
    /// <summary>
    /// Описание класса результата выполнения операции
    /// </summary>
    public class Result1 
    {
        /// <summary>
        /// Gets or sets значение, обозначающее успешное завершение операции
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// Gets or sets сообщение об ошибке
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets количество элементов в коллекции
        /// </summary>
        public int CountElements { get; set; }
    }
}
