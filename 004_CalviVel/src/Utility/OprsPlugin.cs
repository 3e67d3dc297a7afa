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
