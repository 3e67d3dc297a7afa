// Stands in for Prism 4's RegionManager: regions on ContentControls that show their views.
namespace Microsoft.Practices.Prism.Regions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using CommonServiceLocator;

    public interface IRegion
    {
        string Name { get; }

        /// <summary>Every view in the region.</summary>
        IEnumerable<object> Views { get; }

        /// <summary>The view the region shows.</summary>
        IEnumerable<object> ActiveViews { get; }

        void RequestNavigate(Uri target);
    }

    public interface IRegionCollection : IEnumerable<IRegion>
    {
        IRegion this[string regionName] { get; }

        bool ContainsRegionWithName(string regionName);
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        void RequestNavigate(string regionName, string source);

        void RequestNavigate(string regionName, Uri source);
    }

    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached(
            "RegionManager", typeof(IRegionManager), typeof(RegionManager), new PropertyMetadata(null));

        // Elements named as regions whose region manager was not found yet.
        private static readonly List<WeakReference> pending = new List<WeakReference>();

        private readonly RegionCollection regions = new RegionCollection();

        public IRegionCollection Regions => this.regions;

        public static void SetRegionName(DependencyObject element, string regionName)
        {
            element.SetValue(RegionNameProperty, regionName);
        }

        public static string GetRegionName(DependencyObject element)
        {
            return (string)element.GetValue(RegionNameProperty);
        }

        public static void SetRegionManager(DependencyObject element, IRegionManager regionManager)
        {
            element.SetValue(RegionManagerProperty, regionManager);
        }

        public static IRegionManager GetRegionManager(DependencyObject element)
        {
            return element == null ? null : (IRegionManager)element.GetValue(RegionManagerProperty);
        }

        /// <summary>Creates the regions of every named element that can now reach a region manager.</summary>
        public static void UpdateRegions()
        {
            foreach (var reference in pending.ToArray())
            {
                var element = reference.Target as DependencyObject;
                if (element == null || TryCreateRegion(element))
                    pending.Remove(reference);
            }
        }

        public void RequestNavigate(string regionName, string source)
        {
            this.RequestNavigate(regionName, new Uri(source, UriKind.RelativeOrAbsolute));
        }

        public void RequestNavigate(string regionName, Uri source)
        {
            this.Regions[regionName].RequestNavigate(source);
        }

        private static void OnRegionNameChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null || TryCreateRegion(element))
                return;
            pending.Add(new WeakReference(element));
            // A view placed into a region later finds the manager once it is in the window's tree.
            if (element is FrameworkElement fe)
                fe.Loaded += (s, a) => UpdateRegions();
        }

        private static bool TryCreateRegion(DependencyObject element)
        {
            IRegionManager manager = FindRegionManager(element);
            if (manager == null)
                return false;
            string name = GetRegionName(element);
            var regionCollection = (RegionCollection)manager.Regions;
            if (!regionCollection.ContainsRegionWithName(name))
            {
                var host = element as ContentControl;
                // Prism 4 adapts ContentControl, ItemsControl and Selector hosts. This stub
                // accepts only a ContentControl and throws for any other.
                if (host == null)
                    throw new NotSupportedException("A region needs a ContentControl host: " + name);
                regionCollection.Add(new Region(name, host));
            }
            return true;
        }

        private static IRegionManager FindRegionManager(DependencyObject element)
        {
            for (var current = element; current != null; current = Parent(current))
            {
                var manager = GetRegionManager(current);
                if (manager is RegionManager)
                    return manager;
            }
            return null;
        }

        private static DependencyObject Parent(DependencyObject element)
        {
            var logical = LogicalTreeHelper.GetParent(element);
            if (logical != null)
                return logical;
            return element is Visual ? VisualTreeHelper.GetParent(element) : null;
        }

        private class RegionCollection : IRegionCollection
        {
            private readonly Dictionary<string, IRegion> regions = new Dictionary<string, IRegion>();

            public IRegion this[string regionName]
            {
                get
                {
                    IRegion region;
                    if (regionName == null || !this.regions.TryGetValue(regionName, out region))
                        throw new KeyNotFoundException("No region is named " + regionName);
                    return region;
                }
            }

            public bool ContainsRegionWithName(string regionName)
            {
                return regionName != null && this.regions.ContainsKey(regionName);
            }

            public void Add(IRegion region)
            {
                this.regions.Add(region.Name, region);
            }

            public IEnumerator<IRegion> GetEnumerator() => this.regions.Values.GetEnumerator();

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => this.GetEnumerator();
        }
    }

    /// <summary>A region hosted by a ContentControl: it holds views and shows the active one.</summary>
    public class Region : IRegion
    {
        private readonly List<object> views = new List<object>();
        private readonly ContentControl host;
        private object activeView;

        public Region(string name, ContentControl host)
        {
            this.Name = name;
            this.host = host;
            var registry = ServiceLocator.Current.GetInstance<IRegionViewRegistry>();
            foreach (var view in registry.GetContents(name))
                this.Add(view);
            registry.ContentRegistered += (s, e) =>
            {
                if (e.RegionName == this.Name)
                    this.Add(e.GetView());
            };
        }

        public string Name { get; private set; }

        public IEnumerable<object> Views => this.views.ToArray();

        public IEnumerable<object> ActiveViews => this.activeView == null ? new object[0] : new[] { this.activeView };

        /// <summary>Adds a view; the first view added is shown.</summary>
        public void Add(object view)
        {
            if (!this.views.Contains(view))
                this.views.Add(view);
            if (this.activeView == null)
                this.Activate(view);
        }

        /// <summary>
        /// Navigates to the view named by the URI (its type's full or short name, then "?key=value"
        /// parameters): the shown view hears OnNavigatedFrom, an existing view of that type that
        /// accepts the context is reused or a new one is built through the service locator, the old
        /// view leaves the region when it does not keep alive, and the new one hears OnNavigatedTo.
        /// </summary>
        public void RequestNavigate(Uri target)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            // Unlike Prism 4, navigation here runs at once, with no IConfirmNavigationRequest
            // check and no journal. A failure throws to the caller instead of going to a callback
            // or NavigationFailed.
            var context = new NavigationContext(this, target);
            string original = target.OriginalString;
            int q = original.IndexOf('?');
            string viewName = q < 0 ? original : original.Substring(0, q);

            var previous = this.activeView;
            if (previous != null)
                ForEachPart<INavigationAware>(previous, n => n.OnNavigatedFrom(context));

            var view = this.views.FirstOrDefault(v => Matches(v.GetType(), viewName) && IsTarget(v, context));
            if (view == null)
            {
                // Prism 4 builds a missing view by asking the service locator for an object
                // registered under the view name. This stub instead looks for a type of that name
                // among the loaded assemblies and resolves that type.
                view = ServiceLocator.Current.GetInstance(FindType(viewName));
                this.views.Add(view);
            }
            this.Activate(view);

            // Only IRegionMemberLifetime on the view or its DataContext is consulted. Prism 4 also
            // honours RegionMemberLifetimeAttribute.
            if (previous != null && previous != view && !KeepsAlive(previous))
                this.views.Remove(previous);

            ForEachPart<INavigationAware>(view, n => n.OnNavigatedTo(context));
        }

        private void Activate(object view)
        {
            this.activeView = view;
            this.host.Content = view;
        }

        private static bool Matches(Type type, string viewName)
        {
            return type.FullName == viewName || type.Name == viewName;
        }

        private static bool IsTarget(object view, NavigationContext context)
        {
            bool target = true;
            ForEachPart<INavigationAware>(view, n => target &= n.IsNavigationTarget(context));
            return target;
        }

        private static bool KeepsAlive(object view)
        {
            bool keepAlive = true;
            ForEachPart<IRegionMemberLifetime>(view, l => keepAlive &= l.KeepAlive);
            return keepAlive;
        }

        // The view itself and, for an element, its view model (DataContext).
        private static void ForEachPart<T>(object view, Action<T> action) where T : class
        {
            if (view is T part)
                action(part);
            var dataContext = (view as FrameworkElement)?.DataContext as T;
            if (dataContext != null && !ReferenceEquals(dataContext, view))
                action(dataContext);
        }

        private static Type FindType(string viewName)
        {
            var types = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic)
                .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException ex) { return ex.Types.Where(t => t != null).ToArray(); } });
            var type = types.FirstOrDefault(t => t.FullName == viewName) ?? types.FirstOrDefault(t => t.Name == viewName);
            if (type == null)
                throw new InvalidOperationException("No view type is named " + viewName);
            return type;
        }
    }
}
