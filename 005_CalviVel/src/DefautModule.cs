namespace CalviVel {
    using Microsoft.Practices.Prism.Modularity;
    using Microsoft.Practices.Unity;
    using Microsoft.Practices.Prism.Regions;
    using VideoMeetings.VideoLayoutDialogs;
    using ZenveDex.MeetingJoinDialog;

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
        }

        /// <summary>
        /// Registers views and dialogs once at module load, before any region shows them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Initialize() {
        }
    }
}
