namespace CalviVel.Models
{
    using ZenveDex.Models;

    public static class VideoConstants
    {
        /// <summary>How the last video meeting ended.</summary>
        public static VideoEnd VideoEnd { get; set; }
    }
}
