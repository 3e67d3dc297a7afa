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
            // No view of a region is in the build yet. Each is registered here by the issue that
            // brings it in: MenuView with RegionNames.MenuRegion (issue 11, menus); VideoMainView
            // with RegionNames.MainRegion and the layout views with RegionNames.VideoLayoutRegion
            // (issue 13, video screens), e.g.
            // this.regionViewRegistry.RegisterViewWithRegion(RegionNames.MenuRegion, typeof(MenuView));

            // The video meeting (issue 13): the live service the layouts play through and their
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
        }
    }
}
