namespace DRAREREX.TALDEVO.WebApplication
{
    #region Using directives

    using System;
    using System.Web;
    using System.Web.Mvc;
    using System.Web.UI;

    #endregion

    /// <summary>
    /// The _ default.
    /// </summary>
    public class _Default : Page
    {
        /// <summary>
        /// The page_ load.
        /// </summary>
        /// <param name="sender">
        /// The sender. 
        /// </param>
        /// <param name="e">
        /// The e. 
        /// </param>
        public void Page_Load(object sender, EventArgs e)
        {
            string path = Request.Path;
            HttpContext.Current.RewritePath(Request.ApplicationPath, false);
            IHttpHandler httpHandler = new MvcHttpHandler();
            httpHandler.ProcessRequest(HttpContext.Current);
            HttpContext.Current.RewritePath(path, false);
        }
    }
}
