/*
 * Starts the Prism application on a Unity container. CreateContainer builds the container, stores
 * it in Utility.Global and registers MeetingSessionManager as a singleton. CreateModuleCatalog
 * lists DefautModule as the only module. CreateShell resolves the Shell window from that
 * container, and InitializeShell makes it the application's main window and shows it.
 */
namespace CalviVel {
    using System.Windows;
    using Microsoft.Practices.Prism.Modularity;
    using Microsoft.Practices.Prism.UnityExtensions;
    using Unity;
    using Microsoft.Practices.Prism.Regions;

    class Bootstrapper : UnityBootstrapper {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override DependencyObject CreateShell() {
            // Resolving through the container lets Unity build the ShellModel that the Shell
            // constructor takes.
            return this.Container.Resolve<Shell>();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override IModuleCatalog CreateModuleCatalog() {
            return new ModuleCatalog().AddModule(typeof(DefautModule));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override IUnityContainer CreateContainer() {
            var container = new UnityContainer();
            // The container is stored before it is returned, so code outside the bootstrapper can
            // reach this same container.
            Utility.Global.UnityContainer = container;
            // One meeting state for the whole program (MeetingSessionManager.Current resolves it).
            container.RegisterSingleton<Data.MeetingSessionManager>();
            return container;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void InitializeShell() {
            // The cast expects CreateShell to have returned a Window; any other object would throw
            // here.
            Application.Current.MainWindow = (Window)this.Shell;
            Application.Current.MainWindow.Show();
        }
    }
}
