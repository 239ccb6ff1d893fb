namespace Drarerex.Ngp.BusinessLayer.Configuration.Domain
{
    using System;

    /// <summary>
    /// Интерфейс элемента внутри плана.
    /// </summary>
    public interface IVisualElement : IUnit, IDisposable
    {
        /// <summary>
        /// Встроен ли визуальный элемент в сущность плана.
        /// </summary>
        bool IsEmbedded{ get; }

		/// <summary>
		/// Является ли гарантированно верным логическое значение выражения объявленного в визуальном элементе
		/// </summary>
		bool IsValid { get; }
		
        /// <summary>
		/// Определяет порядок отображения элементов (для особых случаев отображения).
        /// </summary>
        string OrderNum { get; }
    }
}
