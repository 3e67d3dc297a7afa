namespace CalviVel.Utility
{
    /// <summary>
    /// A team of saved boards (Global.CurrentTeam).
    /// </summary>
    public class Team
    {
        public string TeamID { get; set; }

        /// <summary>The server group the boards are sent to, or empty.</summary>
        public string ServerGroupNo { get; set; }
    }
}
