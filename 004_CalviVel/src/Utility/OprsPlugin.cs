namespace CalviVel.Utility
{
    /// <summary>
    /// The board's operations plugin (Global._OprsPlugin): switches the cameras' admin mode after
    /// the admin activation code changes, and shows short notices.
    /// </summary>
    public class OprsPlugin
    {
        /// <summary>Whether the cameras run in admin mode; follows Global.IsAdmin.</summary>
        public bool IsCamerasAdminMode { get; private set; }

        /// <summary>
        /// The device's admin activation code. The board's plugin is not here, so there is none
        /// and every code typed is refused.
        /// </summary>
        public string AdminCode
        {
            get { return null; }
        }

        public void SetCamerasAdminMode()
        {
            this.IsCamerasAdminMode = Global.IsAdmin;
            LogFactory.Log.Info("Cameras admin mode: " + this.IsCamerasAdminMode);
        }

        /// <summary>Shows the notice in the program's message box, without the mask.</summary>
        public void ShowMessageAtTopRight(string message)
        {
            CalviVel.Controls.MessageBox.Show(message, false);
        }
    }
}
