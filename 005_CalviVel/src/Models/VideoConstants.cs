// The video meeting's shared state that Views/Video/HostExitVideo.xaml.cs sets (gaps/005.md G17).
namespace CalviVel.Models
{
    using ZenveDex.Models;

    public static class VideoConstants
    {
        /// <summary>How the last video meeting ended.</summary>
        public static VideoEnd VideoEnd { get; set; }
    }
}
