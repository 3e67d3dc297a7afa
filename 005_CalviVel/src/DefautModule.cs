namespace CalviVel {
    using Microsoft.Practices.Prism.Modularity;
    using Unity;
    using Microsoft.Practices.Prism.Regions;

    /// <summary>
    /// Loaded by Prism's module manager, which calls Initialize once after construction.
    /// </summary>
    public class DefautModule : IModule {

        //  the region view registry
        private readonly IRegionViewRegistry regionViewRegistry;

        // the container
        private readonly IUnityContainer container;

        /// <summary>
        /// Arguments are supplied by the Unity container; the readonly fields can be assigned only
        /// here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DefautModule(IUnityContainer container, IRegionViewRegistry registry) {
            this.container = container;
            this.regionViewRegistry = registry;
        }

        /// <summary>
        /// Registers views and dialogs once at module load, before any region shows them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Initialize() {
            // Each view of a region is registered here by the issue that brings it in: VideoMainView
            // with RegionNames.MainRegion and the layout views with RegionNames.VideoLayoutRegion
            // (issue 13, video screens).
            this.regionViewRegistry.RegisterViewWithRegion(RegionNames.MenuRegion, typeof(CalviVel.Views.Menu.MenuView));
            // The pipe to the meeting process: PipeClient's static constructor starts it.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(CalviVel.Pipe.PipeClient).TypeHandle);
            // The main form the create and join screens show a meeting in (issue 12).
            this.container.RegisterInstance<ViewModels.Toolbar.IMainForm>(new ViewModels.Toolbar.MainForm());

            // The whiteboard: one view model for the program, which builds its view. The main
            // region shows the first view registered with it, so the video view, registered above
            // it, shows at start; until then the whiteboard is the region's view.
            this.container.RegisterSingleton<ViewModels.Ink.InkViewModel>();
            this.container.RegisterFactory<Views.Ink.InkView>(c => c.Resolve<ViewModels.Ink.InkViewModel>().View);
            this.regionViewRegistry.RegisterViewWithRegion(RegionNames.MainRegion, typeof(Views.Ink.InkView));
        }
    }
}
