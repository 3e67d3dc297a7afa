namespace CalviVel.BLL
{
    /// <summary>The user's choices made on the settings screen during this run.</summary>
    public class UserSettingHelper
    {
        private static readonly UserSettingHelper current = new UserSettingHelper();

        public static UserSettingHelper instance()
        {
            return current;
        }

        /// <summary>The chosen touch-area size (0 to 3, from small to none).</summary>
        public int RadioChoose { get; set; }
    }
}
