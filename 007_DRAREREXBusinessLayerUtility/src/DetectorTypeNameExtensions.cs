using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.BusinessLayer.Utility
{
    public static class DetectorTypeNameExtensions
    {
        /// <summary>
        /// Возвращает наименование типа детектора на основе поля TypeName
        /// </summary>
        public static string GetTypeDisplayName(this IDetector detector) => detector?.TypeName ?? string.Empty;
    }
}
