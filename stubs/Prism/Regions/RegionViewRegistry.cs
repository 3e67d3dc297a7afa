// Stands in for Prism 4's RegionViewRegistry.
namespace Microsoft.Practices.Prism.Regions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CommonServiceLocator;

    public interface IRegionViewRegistry
    {
        /// <summary>Raised when a view is registered with a region name.</summary>
        event EventHandler<ViewRegisteredEventArgs> ContentRegistered;

        /// <summary>The views registered for a region name, each built anew.</summary>
        IEnumerable<object> GetContents(string regionName);

        void RegisterViewWithRegion(string regionName, Type viewType);
    }

    public class ViewRegisteredEventArgs : EventArgs
    {
        public ViewRegisteredEventArgs(string regionName, Func<object> getView)
        {
            this.RegionName = regionName;
            this.GetView = getView;
        }

        public string RegionName { get; private set; }

        public Func<object> GetView { get; private set; }
    }

    public class RegionViewRegistry : IRegionViewRegistry
    {
        private readonly List<KeyValuePair<string, Func<object>>> registrations = new List<KeyValuePair<string, Func<object>>>();

        public event EventHandler<ViewRegisteredEventArgs> ContentRegistered;

        public IEnumerable<object> GetContents(string regionName)
        {
            return this.registrations.Where(r => r.Key == regionName).Select(r => r.Value()).ToList();
        }

        /// <summary>The view is built through the service locator, so its constructor arguments
        /// come from the container.</summary>
        public void RegisterViewWithRegion(string regionName, Type viewType)
        {
            Func<object> getView = () => ServiceLocator.Current.GetInstance(viewType);
            this.registrations.Add(new KeyValuePair<string, Func<object>>(regionName, getView));
            this.ContentRegistered?.Invoke(this, new ViewRegisteredEventArgs(regionName, getView));
        }
    }
}
