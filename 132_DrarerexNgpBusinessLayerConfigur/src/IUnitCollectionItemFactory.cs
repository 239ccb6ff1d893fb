namespace Drarerex.Ngp.BusinessLayer.Configuration
{
    using System;

    /// <summary>
    /// Интерфейс фабрики для типа, представляющего элемент коллекции.
    /// Фабрика  используется в компонентах, отображающих коллекции, для отображения допустимых типов элементов коллекции.
    /// </summary>
    /// <remarks>
    /// В процессе жизни фабрика не меняется (т.е. TypeName и DotNetType - readonly-свойства).
    /// </remarks>
    public interface IUnitCollectionItemFactory
    {
        /// <summary>
        /// .Net тип представляемого юнита.
        /// </summary>
        Type DotNetType { get; }
        
        /// <summary>
        /// Системное (внутреннее) имя юнита.
        /// </summary>
        string TypeName { get; }

        /// <summary>
        /// Локализованное имя юнита. 
        /// </summary>
        /// <remarks>
        /// Предназначено в первую очередь для GUI.
        /// </remarks>
        string LocalizedTypeName { get; }
        
        /// <summary>
        /// Минимальное количество элементов типа, представляемого фабрикой, 
        /// которое может содержаться в коллекции.
        /// </summary>
        uint MinimumCount {get;}

        /// <summary>
        /// Максимальное количество элементов типа.
        /// </summary>
        uint MaximumCount { get; }

        /// <summary>
        /// Создание элемента коллекции по умолчанию, принадлежащего типу, представляемому фабрикой.
        /// </summary>
        IUnit CreateInstance();
    }
}
