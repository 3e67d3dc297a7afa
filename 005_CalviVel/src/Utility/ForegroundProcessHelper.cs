/*
 * Declares user32 bindings for enumerating top-level windows and reading their visibility, enabled
 * state, style bits and title text, together with the callback delegate that EnumWindows expects.
 * The GWL_ constants are indexes passed to GetWindowLong, and the WS values are style bits to test
 * against its result. Report has the CallBack signature, and dic is a static handle-to-title map
 * shared across calls; GetWindows returns a map of that same type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace CalviVel.Utility
{
    /// <summary>
    /// 前台进程帮助类
    /// </summary>
    public partial class ForegroundProcessHelper
    {
        private delegate bool CallBack(IntPtr hwnd, IntPtr lParam);

        [DllImport("user32", EntryPoint = "EnumWindows")]
        private static extern int EnumWindows(CallBack x, int y);

        [DllImport("user32", EntryPoint = "IsWindowVisible")]
        private static extern bool IsWindowVisible(IntPtr hWnd);

        [DllImport("user32", EntryPoint = "IsWindowEnabled")]
        private static extern bool IsWindowEnabled(IntPtr hWnd);

        [DllImport("user32", EntryPoint = "GetWindowLong")]
        private static extern IntPtr GetWindowLong(IntPtr hWnd, Int32 nIndex);

        private static Int32 GWL_STYLE = -16;
        private static Int32 GWL_HWNDPARENT = -8;

        private enum WS : long
        {
            WS_POPUP = 0x80000000,
            WS_BORDER = 0x800000,
            WS_DLGFRAME = 0x400000,
            /// <summary>
            /// WS_CAPTION is the union of the border and dialog-frame bits, so a caption test must
            /// find both bits set.
            /// </summary>
            WS_CAPTION = WS_BORDER | WS_DLGFRAME,
        }

        [DllImport("user32.dll", EntryPoint = "GetWindowTextLength")]
        private static extern Int32 GetWindowTextLength(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "GetWindowText", CharSet = CharSet.Auto)]
        private static extern Int32 GetWindowText(IntPtr hWnd, StringBuilder text, Int32 nMaxCount);

        private static readonly Dictionary<IntPtr, string> dic = new Dictionary<IntPtr, string>();

        private static bool Report(IntPtr hwnd, IntPtr lParam)
        {
            return default(bool);
        }

        /// <summary>
        /// 获取窗体窗口列表
        /// </summary>
        /// <returns>窗口列表</returns>
        public static Dictionary<IntPtr, string> GetWindows()
        {
            return default(Dictionary<IntPtr, string>);
        }
    }
}
