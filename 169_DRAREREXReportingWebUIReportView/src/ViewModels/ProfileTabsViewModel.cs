/*
 * Builds profile tabs and marks the page the current request is on. The constructor walks every
 * page of every tab. It resolves each page's relative URL against the request host and compares
 * absolute paths. After a path match, a page without a query is chosen when the request has no
 * query string. Otherwise a page is chosen when each of its query parameters equals the request's
 * value. The first match marks its tab and stops the search, so at most one page is marked.
 * GetSelectedPageList returns the marked tab, or the first tab when none matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Reporting.Plugin;
using System.Web;
using System.Web.Mvc;

namespace DRAREREX.Reporting.WebUI.ReportViewer.ViewModels
{
    public class ProfileTabsViewModel
    {
        public class PageList
        {
            public readonly string Title;
            public readonly IEnumerable<IPageDescriptor> Pages;

            public PageList(string title, IEnumerable<IPageDescriptor> pages)
            {
                Title = title;
                Pages = pages;
            }

            public string RelativeUrl
            {
                get
                {
                    return this.Pages.First().RelativeUrl;
                }
            }

            private string _selectedPageUrl;

            public bool IsSelected
            {
                get;
                private set;
            }
            public bool IsPageSelected(IPageDescriptor page)
            {
                // A tab that was not marked reports no selected page, even if the URLs would
                // match.
                if (!IsSelected) return false;
                return _selectedPageUrl == page.RelativeUrl;
            }
            public void SetSelected(IPageDescriptor page)
            {
                IsSelected = true;
                _selectedPageUrl = page.RelativeUrl;
            }
        }

        PageList[] _pageList;
        HttpRequestBase _request;
        public ProfileTabsViewModel(HttpRequestBase request, PageList[] pageList)
        {
            this._request = request;
            this._pageList = pageList;
            setSelectedItems();
        }

        public IEnumerable<PageList> GetPageList()
        {
            return _pageList;
        }

        public PageList GetSelectedPageList()
        {
            // Null only when the array is empty.
            return GetPageList().FirstOrDefault(pl => pl.IsSelected) ?? GetPageList().FirstOrDefault();
        }
        private void setSelectedItems()
        {
            // Keeps only scheme, host and port, so content URLs resolve from the site root.
            Uri host = new Uri(_request.Url.GetLeftPart(UriPartial.Authority));
            foreach (PageList pl in GetPageList())
            {
                foreach (IPageDescriptor p in pl.Pages)
                {
                    // GenerateContentUrl turns an app-relative "~/" path into a path rooted at the
                    // application.
                    Uri url = new Uri(host, UrlHelper.GenerateContentUrl(p.RelativeUrl, _request.RequestContext.HttpContext));
                    if (url.AbsolutePath == _request.Url.AbsolutePath)
                    {
                        var pageParams = HttpUtility.ParseQueryString(url.Query);
                        // A page that has parameters still goes on to the comparison below. There,
                        // a parameter missing from the request makes it fail.
                        if (_request.QueryString == null || _request.QueryString.Count == 0)
                        {
                            //we selected first page
                            if (pageParams.Count == 0)
                            {
                                pl.SetSelected(p);
                                return;
                            }
                        }
                        //we selected not first page, so compare
                        bool same = true;
                        // Request parameters the page does not list are ignored. Page "~/p?tab=a"
                        // matches request "/p?tab=a&x=1", and a page with no parameters matches
                        // any query on the same path.
                        foreach (string key in pageParams.AllKeys)
                        {
                            if (_request.QueryString[key] != pageParams[key])
                            {
                                same = false;
                                break;
                            }
                        }
                        if (same)
                        {
                            pl.SetSelected(p);
                            return;
                        }
                    }
                }
            }
        }
    }
}
