// Stands in for Prism 4's UnityBootstrapper, over Unity 5 and CommonServiceLocator 2.
namespace Microsoft.Practices.Prism.UnityExtensions
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using CommonServiceLocator;
    using Microsoft.Practices.Prism.Events;
    using Microsoft.Practices.Prism.Modularity;
    using Microsoft.Practices.Prism.Regions;
    using global::Unity;

    public abstract class UnityBootstrapper
    {
        public IUnityContainer Container { get; protected set; }

        public IModuleCatalog ModuleCatalog { get; protected set; }

        public DependencyObject Shell { get; protected set; }

        public void Run()
        {
            // 1. The container, with the services every part resolves, and the service locator over it.
            this.Container = this.CreateContainer() ?? throw new InvalidOperationException("CreateContainer returned null.");
            this.ConfigureContainer();
            ServiceLocator.SetLocatorProvider(() => this.Container.Resolve<IServiceLocator>());

            // 2. The module catalog and the manager that starts its modules.
            this.ModuleCatalog = this.CreateModuleCatalog() ?? throw new InvalidOperationException("CreateModuleCatalog returned null.");
            this.Container.RegisterInstance<IModuleCatalog>(this.ModuleCatalog);
            this.Container.RegisterInstance<IModuleManager>(new ModuleManager(this.ModuleCatalog, ServiceLocator.Current));

            // 3. The shell; the regions named on it are created once it carries the region manager.
            this.Shell = this.CreateShell();
            if (this.Shell != null)
            {
                RegionManager.SetRegionManager(this.Shell, this.Container.Resolve<IRegionManager>());
                RegionManager.UpdateRegions();
                // 4. Only for a shell, after its regions exist.
                this.InitializeShell();
            }

            // 5. Each module is built from the container and initialized.
            this.InitializeModules();
        }

        protected virtual IUnityContainer CreateContainer()
        {
            return new UnityContainer();
        }

        /// <summary>
        /// One instance each of the event aggregator, region view registry and region manager,
        /// under both the class and the interface, so every Resolve gets the same object.
        /// </summary>
        protected virtual void ConfigureContainer()
        {
            this.Container.RegisterInstance<IServiceLocator>(new UnityServiceLocatorAdapter(this.Container));
            var eventAggregator = new EventAggregator();
            this.Container.RegisterInstance(eventAggregator);
            this.Container.RegisterInstance<IEventAggregator>(eventAggregator);
            var registry = new RegionViewRegistry();
            this.Container.RegisterInstance(registry);
            this.Container.RegisterInstance<IRegionViewRegistry>(registry);
            var regionManager = new RegionManager();
            this.Container.RegisterInstance(regionManager);
            this.Container.RegisterInstance<IRegionManager>(regionManager);
        }

        protected virtual IModuleCatalog CreateModuleCatalog()
        {
            return new ModuleCatalog();
        }

        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell()
        {
        }

        protected virtual void InitializeModules()
        {
            this.Container.Resolve<IModuleManager>().Run();
        }
    }

    /// <summary>CommonServiceLocator over a Unity container.</summary>
    public class UnityServiceLocatorAdapter : ServiceLocatorImplBase
    {
        private readonly IUnityContainer container;

        public UnityServiceLocatorAdapter(IUnityContainer container)
        {
            this.container = container;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return this.container.Resolve(serviceType, key);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return this.container.ResolveAll(serviceType);
        }
    }
}
