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
            // The views of the regions: MenuView in RegionNames.MenuRegion; VideoMainView in
            // RegionNames.MainRegion with the layout views in RegionNames.VideoLayoutRegion; InkView
            // in RegionNames.MainRegion after the video view.
            this.regionViewRegistry.RegisterViewWithRegion(RegionNames.MenuRegion, typeof(CalviVel.Views.Menu.MenuView));
            // The pipe to the meeting process: PipeClient's static constructor starts it.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(CalviVel.Pipe.PipeClient).TypeHandle);
            // The main form the create and join screens show a meeting in.
            this.container.RegisterInstance<ViewModels.Toolbar.IMainForm>(new ViewModels.Toolbar.MainForm());

            // The video meeting: the live service the layouts play through and their
            // event hub; the main video view as the main region's first view, so the shell shows
            // it at start; the layouts its layout region navigates between.
            this.container.RegisterInstance<VBoard.LiveService.ILiveService>(new VBoard.LiveService.LiveService());
            this.container.RegisterInstance<VBoard.Events.IEventAggregator>(new VBoard.Events.LayoutEventAggregator());
            this.regionViewRegistry.RegisterViewWithRegion(RegionNames.MainRegion, typeof(Views.Video.VideoMainView));
            this.regionViewRegistry.RegisterViewWithRegion(RegionNames.VideoLayoutRegion, typeof(Views.Video.OneLayoutView));
            this.regionViewRegistry.RegisterViewWithRegion(RegionNames.VideoLayoutRegion, typeof(Views.Video.TwoLayoutView));
            this.regionViewRegistry.RegisterViewWithRegion(RegionNames.VideoLayoutRegion, typeof(Views.Video.ThreeLayoutView));
            this.regionViewRegistry.RegisterViewWithRegion(RegionNames.VideoLayoutRegion, typeof(Views.Video.FourLayoutView));
            this.regionViewRegistry.RegisterViewWithRegion(RegionNames.VideoLayoutRegion, typeof(Views.Video.SixLayoutView));
            this.regionViewRegistry.RegisterViewWithRegion(RegionNames.VideoLayoutRegion, typeof(Views.Video.NineLayoutView));
            this.regionViewRegistry.RegisterViewWithRegion(RegionNames.VideoLayoutRegion, typeof(Views.Video.SixteenLayoutView));
            this.regionViewRegistry.RegisterViewWithRegion(RegionNames.VideoLayoutRegion, typeof(Views.Video.ScreenShareLayoutView));

            // The whiteboard: one view model for the program, which builds its view. The main
            // region shows the first view registered with it, so the video view, registered above
            // it, shows at start.
            this.container.RegisterSingleton<ViewModels.Ink.InkViewModel>();
            this.container.RegisterFactory<Views.Ink.InkView>(c => c.Resolve<ViewModels.Ink.InkViewModel>().View);
            this.regionViewRegistry.RegisterViewWithRegion(RegionNames.MainRegion, typeof(Views.Ink.InkView));
        }
    }
}
