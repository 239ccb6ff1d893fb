using System;
using System.Collections.Generic;
using DRAREREX.Localization;
using DRAREREX.Reporting.Plugin.Attributes;

namespace DRAREREX.Reporting.Plugin
{
    /// <summary>
    /// What a page of the site's menus is: a report, a settings page of a plug-in, a page kept out of the menus,
    /// or a page of the administration or account tabs.
    /// </summary>
    public enum PageType
    {
        Report,
        Settings,
        Hidden,
        Administration,
        Account
    }

    /// <summary>
    /// A page of a plug-in's menu tree: its name, shown name, address (relative to the site, "~/...") and kind.
    /// </summary>
    public interface IPageDescriptor
    {
        string Name { get; }

        string DisplayName { get; }

        string RelativeUrl { get; }

        PageType PageType { get; }

        IEnumerable<IPageDescriptor> ChildPages { get; }
    }

    /// <summary>
    /// A menu page. Its shown name is the displayName key looked up in the localization section given as parent
    /// (a missing key shows the key), or in the resource class given as resourceType.
    /// </summary>
    public class Page : IPageDescriptor
    {
        private readonly string _section;
        private readonly Type _resourceType;
        private readonly string _displayNameKey;

        public Page(string name, string parent, string displayName, string url, PageType pageType = PageType.Report)
        {
            Name = name;
            _section = parent;
            _displayNameKey = displayName;
            RelativeUrl = url;
            PageType = pageType;
        }

        public Page(string name, string displayName, Type resourceType, string url, PageType pageType = PageType.Report)
        {
            Name = name;
            _resourceType = resourceType;
            _displayNameKey = displayName;
            RelativeUrl = url;
            PageType = pageType;
        }

        public string Name { get; private set; }

        public string DisplayName
        {
            get
            {
                return _resourceType != null
                    ? ResourceHelper.GetResourceLookup(_resourceType, _displayNameKey)
                    : SharpShooterMultiLanguage.GetInstance().GetString(_section, _displayNameKey);
            }
        }

        public string RelativeUrl { get; private set; }

        public PageType PageType { get; private set; }

        public IEnumerable<IPageDescriptor> ChildPages { get; set; }
    }
}
