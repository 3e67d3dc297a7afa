// Stands in for Prism 4's region navigation contracts.
namespace Microsoft.Practices.Prism.Regions
{
    using System;

    /// <summary>A view or view model that takes part in region navigation.</summary>
    public interface INavigationAware
    {
        bool IsNavigationTarget(NavigationContext navigationContext);
        void OnNavigatedTo(NavigationContext navigationContext);
        void OnNavigatedFrom(NavigationContext navigationContext);
    }

    /// <summary>A view or view model that says whether it stays in its region once deactivated.</summary>
    public interface IRegionMemberLifetime
    {
        bool KeepAlive { get; }
    }

    public class NavigationContext
    {
        public NavigationContext(IRegion region, Uri uri)
        {
            this.Region = region;
            this.Uri = uri;
            string original = uri == null ? string.Empty : uri.OriginalString;
            int q = original.IndexOf('?');
            this.Parameters = new UriQuery(q < 0 ? null : original.Substring(q + 1));
        }

        public IRegion Region { get; private set; }

        public Uri Uri { get; private set; }

        public UriQuery Parameters { get; private set; }
    }
}
