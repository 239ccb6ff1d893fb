/*
 * Tracks paging for a bookmark list (current page, page size, page count and total count) and
 * derives flags that enable next and previous navigation. Update copies these values from a page
 * response, PageRequest builds the next request from them, and NextPage or PreviousPage move only
 * when the matching flag allows it. Pages count from 1, since previous navigation is enabled only
 * above page 1.
 */
using DynamicData;
using DynamicData.Operators;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Bookmarks
{
    public class PageParameterData : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// The page count is still 0 here, so NextPageEnabled stays false until Update or Reset
        /// sets a count. For example, (1, 50) leaves both flags false.
        /// </summary>
        public PageParameterData(int currentPage, int pageSize)
        {
            CurrentPage = currentPage;
            PageSize = pageSize;
        }

        private int _currentPage;
        
        private int _pageCount;
        
        private int _pageSize;
        
        private int _totalCount;

        private bool _nextPageEnabled;

        private bool _previousPageEnabled;
        
        public bool NextPageEnabled
        {
            get => _nextPageEnabled;
            private set => SetAndRaise(ref _nextPageEnabled, value);
        }

        public bool PreviousPageEnabled
        {
            get => _previousPageEnabled;
            private set => SetAndRaise(ref _previousPageEnabled, value);
        }

        public void NextPage()
        {
            if (NextPageEnabled)
            {
                CurrentPage++;
            }
        }
        
        public void PreviousPage()
        {
            if (PreviousPageEnabled)
            {
                CurrentPage--;
            }
        }

        public int TotalCount
        {
            get => _totalCount;
            private set => SetAndRaise(ref _totalCount, value);
        }

        public int PageCount
        {
            get => _pageCount;
            private set
            {
                // The flag is recomputed only when SetAndRaise reports a change.
                // PreviousPageEnabled depends only on the current page, so it is not touched here.
                if (!SetAndRaise(ref _pageCount, value))
                {
                    return;
                }

                NextPageEnabled = _currentPage < _pageCount;
            }
        }

        public int CurrentPage
        {
            get => _currentPage;
            private set
            {
                if (!SetAndRaise(ref _currentPage, value))
                {
                    return;
                }

                // On page 3 of 5 both flags are true. On page 5 of 5 only PreviousPageEnabled is
                // true.
                NextPageEnabled = _currentPage < _pageCount;
                PreviousPageEnabled = _currentPage > 1;
            }
        }

        public int PageSize
        {
            get => _pageSize;
            set => SetAndRaise(ref _pageSize, value);
        }

        /// <summary>
        /// A fresh request is built on every read from the current page and size.
        /// </summary>
        public IPageRequest PageRequest => new PageRequest(CurrentPage, PageSize);

        public void Update(IPageResponse response)
        {
            // The current page is set first, so its flags use the old page count. Setting
            // PageCount afterwards then corrects NextPageEnabled when the count changes.
            CurrentPage = response.Page;
            PageSize = response.PageSize;
            PageCount = response.Pages;
            TotalCount = response.TotalSize;
        }

        public void Reset()
        {
            // The current page and page size are kept. With a count of 1, NextPageEnabled becomes
            // false for any current page of 1 or more.
            PageCount = 1;
            TotalCount = 0;
        }
    }
}
