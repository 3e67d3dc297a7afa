namespace VBoard.Utils.ViewTools
{
    using System.Runtime.InteropServices;

    public enum AppModelEnum
    {
        pc,
        tablet,
    }

    public static class AppService
    {
        private const int SM_TABLETPC = 86;

        [DllImport("user32.dll")]
        private static extern int GetSystemMetrics(int index);

        /// <summary>
        /// tablet on a machine that Windows reports as a tablet PC, else pc.
        /// </summary>
        public static AppModelEnum AppModel
        {
            get { return GetSystemMetrics(SM_TABLETPC) != 0 ? AppModelEnum.tablet : AppModelEnum.pc; }
        }
    }
}
