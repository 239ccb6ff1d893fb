/*
 * Groups admin pages into titled tabs and finds the tab that holds the selected page URL. Each
 * PageList wraps a title and its page descriptors. The view model matches the selected URL against
 * page RelativeUrl values exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Reporting.Plugin;

namespace DRAREREX.Reporting.WebUI.ReportViewer.ViewModels
{
    public class AdminTabsViewModel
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
                    // First throws when the list has no pages.
                    return this.Pages.First().RelativeUrl;
                }
            }

            public int GetSelectedPageIndex(string relativeUrl)
            {
                // Returns -1 when no page has that URL.
                return this.Pages.ToList().FindIndex(p => p.RelativeUrl == relativeUrl);
            }
        }

        public readonly string SelectedPageUrl;
        PageList[] _pageList;
        public AdminTabsViewModel(string selectedPageUrl, PageList[] pageList)
        {
            this.SelectedPageUrl = selectedPageUrl;
            this._pageList = pageList;
        }

        public IEnumerable<PageList> GetPageList()
        {
            return _pageList;
        }

        public PageList GetSelectedPageList()
        {
            // Single throws unless exactly one tab contains the selected URL, so a URL must belong
            // to one tab only.
            return GetPageList().Where(pl => pl.Pages.Where(p => p.RelativeUrl == this.SelectedPageUrl).Count() > 0).Single();
        }

        public int GetSelectedPageListIndex()
        {
            PageList selected = GetSelectedPageList();
            // Reference comparison, giving the selected tab's position in the array passed to the
            // constructor.
            return GetPageList().ToList().FindIndex(pl => pl == selected);
        }
    }
}
