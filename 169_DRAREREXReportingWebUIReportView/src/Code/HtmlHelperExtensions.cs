using System;
using System.Web.Mvc;
using System.Linq.Expressions;
using System.Web;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Code
{
    /// <summary>
    /// Расширения для класса HtmlHelper
    /// </summary>
    public static class HtmlHelperExtensions
    {
        /// <summary>
        /// Полное название html-поля формы редактирования
        /// </summary>
        /// <param name="expression">выражение для названия поля</param>
        public static string GetFullHtmlFieldName<TModel, TProperty>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TProperty>> expression)
        {
            // The expression text is a dotted member path, such as "Address.City" for m =>
            // m.Address.City.
            string name = ExpressionHelper.GetExpressionText(expression);
            // Adds the template prefix, so inside an editor template with prefix "Order" the name
            // "City" becomes "Order.City".
            return helper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(name);
        }

        /// <summary>
        /// Полное название html-id-элемента формы редактирования
        /// </summary>
        /// <param name="expression">выражение для id-элемента html</param>
        public static string GetFullHtmlFieldId<TModel, TProperty>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TProperty>> expression)
        {
            // Starts from the same dotted name; GetFullHtmlFieldId then adds the prefix and makes
            // it a valid id, with dots turned into underscores.
            string name = helper.GetHtmlFieldName(expression);

            return helper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldId(name);
        }
        
        /// <summary>
        /// Получить название поля формы
        /// </summary>
        /// <param name="expression">выражение для названия поля формы</param>
        public static string GetHtmlFieldName<TModel, TProperty>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TProperty>> expression)
        {
            string name = ExpressionHelper.GetExpressionText(expression);

            return name;
        }
    }
}
