using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Zoom;

namespace DRAREREX.Framework.UI.Contracts.LayoutManager
{
    /// <summary>
    /// Базовый интерфейс класса, который описывает состояние приложения в одном из трех режимов: обычного, увеличенного и 
    /// во весь экран.
    /// Архитектурно вынесен в отдельный класс, чтобы не засорять методы и свойства класса XKratorLayout.
    /// </summary>
    public interface IMonitoringMode : IDisposable
    {
        /// <summary>
        /// Возвращает признак того, можно ли "зумировать" текущую ячейку на один шаг в соответствии с типом зуммирования.
        /// </summary>
        bool IsNextZoomPossible(ZoomType type);

        /// <summary>
        /// "Зумирует" текущую ячейку на один шаг в соответствии с типом зуммирования.
        /// </summary>
        void Zoom(ZoomType type);

        /// <summary>
        /// Сворачивает текущий layout в одну ячейку.
        /// </summary>
        void SetCollapse();

        /// <summary>
        /// Разворачивает текущую ячейку в layout целиком.
        /// </summary>
        void SetExpand();

        /// <summary>
        /// Исходный layout.
        /// </summary>
        RectangleF[] StartModifiedLayout { get; }

        /// <summary>
        /// Коэффициент масштабирования.
        /// </summary>
        SizeF LayoutModificationRatio { get; }
    }
}
