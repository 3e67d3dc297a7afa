namespace InkPad.Common.Util
{
    using System;
    using System.Runtime.InteropServices;

    public static class VersionUtil
    {
        [DllImport("dwmapi.dll")]
        private static extern int DwmIsCompositionEnabled(out bool enabled);

        /// <summary>True when desktop composition (Aero) is on; false where it cannot be asked.</summary>
        public static bool IsAeroOn()
        {
            try
            {
                bool enabled;
                return DwmIsCompositionEnabled(out enabled) == 0 && enabled;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
