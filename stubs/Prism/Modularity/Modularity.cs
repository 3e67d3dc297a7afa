// Stands in for Prism 4's module catalog and module manager.
namespace Microsoft.Practices.Prism.Modularity
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CommonServiceLocator;

    public interface IModule
    {
        void Initialize();
    }

    public enum InitializationMode
    {
        WhenAvailable,
        OnDemand,
    }

    public class ModuleInfo
    {
        public ModuleInfo(string moduleName, Type moduleType, InitializationMode initializationMode)
        {
            this.ModuleName = moduleName;
            this.ModuleType = moduleType;
            this.InitializationMode = initializationMode;
        }

        public string ModuleName { get; private set; }

        public Type ModuleType { get; private set; }

        public InitializationMode InitializationMode { get; private set; }

        public bool IsInitialized { get; internal set; }
    }

    public interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }

        void AddModule(ModuleInfo moduleInfo);
    }

    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<ModuleInfo> modules = new List<ModuleInfo>();

        public IEnumerable<ModuleInfo> Modules => this.modules.ToArray();

        public void AddModule(ModuleInfo moduleInfo)
        {
            // Prism 4 checks for duplicate names only when the catalog is validated, and then
            // throws DuplicateModuleException. This stub throws InvalidOperationException as soon
            // as a duplicate is added.
            if (this.modules.Any(m => m.ModuleName == moduleInfo.ModuleName))
                throw new InvalidOperationException("A module is already named " + moduleInfo.ModuleName);
            this.modules.Add(moduleInfo);
        }

        /// <summary>Adds a module type under its own name, initialized at start-up.</summary>
        public ModuleCatalog AddModule(Type moduleType, InitializationMode initializationMode = InitializationMode.WhenAvailable)
        {
            this.AddModule(new ModuleInfo(moduleType.Name, moduleType, initializationMode));
            return this;
        }
    }

    public interface IModuleManager
    {
        /// <summary>Initializes every module the catalog marks WhenAvailable.</summary>
        void Run();

        void LoadModule(string moduleName);
    }

    public class ModuleManager : IModuleManager
    {
        private readonly IModuleCatalog catalog;
        private readonly IServiceLocator serviceLocator;

        public ModuleManager(IModuleCatalog catalog, IServiceLocator serviceLocator)
        {
            this.catalog = catalog;
            this.serviceLocator = serviceLocator;
        }

        public void Run()
        {
            // Prism 4 orders modules by their dependencies. Here ModuleInfo carries none, so
            // modules start in the order they were added.
            foreach (var module in this.catalog.Modules.Where(m => m.InitializationMode == InitializationMode.WhenAvailable))
                this.Initialize(module);
        }

        public void LoadModule(string moduleName)
        {
            var module = this.catalog.Modules.FirstOrDefault(m => m.ModuleName == moduleName);
            if (module == null)
                throw new InvalidOperationException("No module is named " + moduleName);
            this.Initialize(module);
        }

        private void Initialize(ModuleInfo module)
        {
            if (module.IsInitialized)
                return;
            // A failure here propagates unwrapped, not as Prism 4's ModuleInitializeException.
            // IsInitialized stays false, so a later Run or LoadModule tries again.
            var instance = (IModule)this.serviceLocator.GetInstance(module.ModuleType);
            instance.Initialize();
            module.IsInitialized = true;
        }
    }
}
