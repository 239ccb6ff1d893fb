namespace DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects
{
    /// <summary>Интерфейс объекта конфигурируемого объекта, имеющего графический объект</summary>
    public interface IConfigurableObjectWithVisualElement
    {
        /// <summary>Обработка случая изменения внешнего графического объекта.</summary>
        void OnVisualElementChanged();
    }
}
