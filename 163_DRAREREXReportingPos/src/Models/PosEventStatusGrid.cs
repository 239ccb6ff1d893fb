using DRAREREX.Intellect.Pos.Contracts;
namespace DRAREREX.Reporting.Pos.Models
{
    /// <summary>
    /// Набор данных о состояниях
    /// </summary>
    public class PosEventStatusGrid
    {
        /// <summary>
        /// Данные
        /// </summary>
        public string Data { get; set; }
    }

    /// <summary>
    /// Расширения для типов IPosEventStatus, IPosEventStatusLogItem, ..
    /// </summary>
    static class PosEventStatusExtension
    {
        const string NAME_PREFIX = "{";
        const string NAME_POSTFIX = "}";
        
        /// <summary>
        /// Возвращает локализованный вариант названия статуса
        /// </summary>
        public static string GetLocalizedName(this IPosEventStatus s)
        {
            // A null Name makes getLocalizedName throw.
            return getLocalizedName(s.Name);
        }

        /// <summary>
        /// Возвращает локализованный вариант названия статуса
        /// </summary>
        public static string GetLocalizedName(this IPosEventStatusLogItem s)
        {
            return getLocalizedName(s.StatusName);
        }

        /// <summary>
        /// Возвращает локализованный вариант названия статуса. Общий код.
        /// </summary>
        private static string getLocalizedName(string name)
        {
            // Only names that don't start with "{" and don't end with "}" are returned as is. A
            // name with either brace is used as a resource key.
            if (!name.StartsWith(NAME_PREFIX) && !name.EndsWith(NAME_POSTFIX))
            {
                return name;
            }

            // When the resource is missing or empty, the name is returned unchanged.
            var result = Resources.ResourceManager.GetString(name);
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            return name;
        }
    }
}
