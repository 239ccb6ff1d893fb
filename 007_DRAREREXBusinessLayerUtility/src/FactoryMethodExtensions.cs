using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using Drarerex.Ngp.BusinessLayer.Configuration;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Utility
{
    /// <summary>
    /// Предоставляет методы-расширения для создания объектов
    /// </summary>
    public static class FactoryMethodExtensions
    {
        /// <summary>
        /// Создает объект с использованием переданного ComponentCreationParameters 
        /// (если параметр не задан, используется метод без параметров)
        /// </summary>
        /// <param name="factoryMethod">Фабрика объектов</param>
        /// <param name="creationCustomizer">Параметры создания объектов</param>
        public static void CreateObjectWith(this IConfigurableFactoryMethod factoryMethod, ComponentCreationParameters creationCustomizer)
        {
            Log.Debug("[FactoryMethodExtensions] Start device creation. FactoryMethod.Type = '{0}'", factoryMethod.GetType());
            if (creationCustomizer != null)
                factoryMethod.Create(creationCustomizer);
            else
                factoryMethod.Create();
            Log.Debug("[FactoryMethodExtensions] Finish device creation. FactoryMethod.Type = '{0}'", factoryMethod.GetType());
        }

        /// <summary>
        /// Возвращает параметры для создания объекта через свойство <see cref="IConfigurableFactoryMethod.CreateParameters"/>.
        /// В случае ошибки, перехватывает исключение, регистрирует его, и вовращает null
        /// </summary>
        /// <param name="factoryMethod">Фабрика объектов</param>
        /// <returns>Параметры создания объекта</returns>
        public static ISettings GetSafelyCreateParameters(this IConfigurableFactoryMethod factoryMethod)
        {
            try
            {
                // CreateParameters can throw; the exception is logged and turned into null, so
                // callers must handle a null result.
                return factoryMethod.CreateParameters;
            }
            catch (System.Exception ex)
            {
                Guard.RegisterException(ex, "[FactoryMethodExtensions] GetSafelyCreateParameters fail on getting CreateParameters");
                return null;
            }
        }

    }
}
