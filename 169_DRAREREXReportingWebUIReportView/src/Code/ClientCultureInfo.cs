using System.Web.Script.Serialization;
using System.Globalization;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Code
{
    /// <summary>
    /// Класс, сохраняющий культурную информацию о клиенте (обычно лежит в куках)
    /// </summary>
    public class ClientCultureInfo
    {
        /// <summary>
        /// Название культуры
        /// </summary>
        public string name;
        /// <summary>
        /// Свойства для работы с датой
        /// </summary>
        public DateTimeFormatInfo dateTimeFormat;
        /// <summary>
        /// Свойства для работы с числами
        /// </summary>
        public NumberFormatInfo numberFormat;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="cultureInfo">Текущая культура</param>
        public ClientCultureInfo(CultureInfo cultureInfo)
        {
            // The name, number format and date format are what the serializer turns into the
            // culture JSON sent to the client.
            name = cultureInfo.Name;
            numberFormat = cultureInfo.NumberFormat;
            dateTimeFormat = cultureInfo.DateTimeFormat;
        }

        /// <summary>
        /// Сериализация культуры
        /// </summary>
        /// <param name="info">Текущая культура</param>
        /// <returns>Сериализованные данные о классе</returns>
        public static string SerializedCulture(ClientCultureInfo info)
        {
            // JavaScriptSerializer writes the public fields, so the field names as written here
            // become the JSON keys.
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Serialize(info);
        }
    }
}
