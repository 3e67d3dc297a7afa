namespace CalviVel.Utility
{
    /// <summary>The program's strings by key (the same lookup as Global.FindResource).</summary>
    public static class StaticResource
    {
        public static string FindString(string key)
        {
            return Global.FindResource(key);
        }
    }
}
