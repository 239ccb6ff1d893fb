namespace Drarerex.Ngp.BusinessLayer.Configuration.Domain
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// <para>
    /// Интерфейс полилинии.
    /// </para>
    /// <para>
    /// Следует заметить, что точки, задающие полилинию, в общем случае отличны от <see cref="Point"/> в координатах пикселов растра.
    /// </para>
    /// </summary>
    public interface IPolyline : IVisualElement, IUnit, IDisposable
    {
        /// <summary>
        /// Точки полилинии.
        /// </summary>
        IList<PointF> Points { get; set;}

        /// <summary>
        /// Возвращает признак того, что нормальное направление определено.
        /// </summary>
        bool HasNormalDirection { get; }
        
        /// <summary>
        /// Признак того, что полилиния является замкнутой.
        /// </summary>
        bool IsClosed { get; }

        /// <summary>
        /// Признак того, что полилиния описывает заполненную область.
        /// </summary>
        bool IsFilled { get; }

        /// <summary>
        /// Описывает параметр - направление вектора нормали. 
        /// </summary>
        NormalDirection NormalDirection {get; set;}

        /// <summary>
        /// Определяет, является ли полилиния вертикалью (осью).
        /// </summary>
        bool IsVertical { get; }

        /// <summary>
        /// Определяет, является ли полилиния прямолинейным сегментом.
        /// </summary>
        bool IsSegment { get; }

    }

    /// <summary>
    /// Направление нормали.
    /// </summary>
    [Flags]
    public enum NormalDirection
    {
        None = 0x00,
        /// <summary>
        /// Right and Left combined give Bidirectional (0x03), so test with HasFlag or masks rather
        /// than equality.
        /// </summary>
        Left = 0x01,
        Right = 0x02,
        Bidirectional = 0x03
    }
}
